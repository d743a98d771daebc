/*
 * Drives the administrator's user pages on a running site through Browser and checks the HTML each
 * request returns. The long test builds state step by step: it adds two users, sets one password,
 * gives one user an email address through SQL, adds a group, changes its members on manageug.aspx,
 * then deletes. Each later step relies on ids scraped from earlier pages. Mail is checked by
 * polling the log of an SMTP sink, and a last test checks that a plain user is sent to
 * noaccess.aspx.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>users, usergroups and manageug through the running site, as the administrator.</summary>
    [Collection("Database")]
    public class UserPagesTests
    {
        const string MailLog = "/tmp/lorderia-mail.log";

        /// <summary>
        /// Returns the argument of the first __doPostBack for the action, so
        /// "__doPostBack('changePassword','42')" gives "42". It returns an empty string when
        /// nothing matches.
        /// </summary>
        static string Id(string html, string action) { return Regex.Match(html, "__doPostBack\\('" + action + "','(\\d+)'\\)").Groups[1].Value; }

        /// <summary>How many lines of the SMTP sink's log hold text, once there are at least min.</summary>
        static int MailLines(string text, int min)
        {
            int n = 0;
            // Rereads the whole log up to 50 times, 100 ms apart, for about five seconds, and
            // stops once n reaches min. A missing file counts as zero, and the last count is
            // returned even if it stays below min.
            for (int i = 0; i < 50 && n < min; i++, Thread.Sleep(100))
                n = File.Exists(MailLog) ? File.ReadAllLines(MailLog).Count(l => l.Contains(text)) : 0;
            return n;
        }

        [Fact]
        public void An_administrator_adds_two_users_and_a_group_and_puts_them_in_it_and_takes_one_out()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            string ann = Db.Unique("ann"), bob = Db.Unique("bob"), group = Db.Unique("Staff");
            // Each post starts from a fetched page, and the arguments after the button name
            // alternate field name and value.
            string page = b.Post("users.aspx", b.Get("users.aspx"), "btnAdd1", "txtUserName1", ann, "txtLastName1", "Annlast");
            Assert.Contains("The user " + ann + " has been added", page);
            // The id comes from the page returned by the add, which must carry a changePassword
            // postback for the new user.
            string annId = Id(page, "changePassword");
            page = b.Post("users.aspx", page, "btnAdd1", "txtUserName1", bob, "txtLastName1", "Boblast");
            string bobId = Id(page, "changePassword");
            Assert.Contains("The user name " + ann + " is taken.", b.Post("users.aspx", page, "btnAdd1", "txtUserName1", ann, "txtLastName1", "Again"));
            // With no button, the __EVENTTARGET and __EVENTARGUMENT fields imitate the link's
            // postback, and the site must redirect to that user's password page.
            b.Post("users.aspx", page, null, "__EVENTTARGET", "changePassword", "__EVENTARGUMENT", annId);
            Assert.EndsWith("password.aspx?UserID=" + annId, b.Location);
            page = b.Get("password.aspx?UserID=" + annId);
            b.Post("password.aspx?UserID=" + annId, page, "btnSubmit1", "txtPassword1", "Annpass123", "txtConfirmPassword1", "Annpass123");
            var annBrowser = new Browser();
            // Signing in as ann proves that the password was saved.
            annBrowser.SignIn(ann, "Annpass123");
            Assert.EndsWith("msa.aspx", annBrowser.Location);
            // Without this address, ann would get no group mail to match the "To:" count below.
            using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Username=postgres;Database=lorderia"))
            {
                pg.Open();
                var cmd = new NpgsqlCommand("UPDATE users SET emailaddress = @address WHERE userid = @id", pg);
                cmd.Parameters.AddWithValue("address", ann + "@localhost");
                cmd.Parameters.AddWithValue("id", int.Parse(annId));
                cmd.ExecuteNonQuery();
            }

            page = b.Post("usergroups.aspx", b.Get("usergroups.aspx"), "btnAdd1", "txtUserGroupName1", group);
            Assert.Contains("The user group " + group + " has been added.", page);
            Assert.Contains("There is a user group named " + group + " already.", b.Post("usergroups.aspx", page, "btnAdd1", "txtUserGroupName1", group));
            string groupId = Id(page, "editDescription");
            // editDescription opens the editor for this group, and saveDescription then posts the
            // new text in txtDescription.
            page = b.Post("usergroups.aspx", page, null, "__EVENTTARGET", "editDescription", "__EVENTARGUMENT", groupId);
            page = b.Post("usergroups.aspx", page, null, "__EVENTTARGET", "saveDescription", "__EVENTARGUMENT", groupId, "txtDescription", "The staff");
            Assert.Contains("The staff <a", page);

            page = b.Post("manageug.aspx?id=" + groupId, b.Get("manageug.aspx?id=" + groupId), "btnAdd1");
            // Submitting with no box checked must be refused, and its reply is dropped so page
            // stays the form.
            Assert.Contains("Check at least one user.", b.Post("manageug.aspx?id=" + groupId, page, "btnSubmit1"));
            page = b.Post("manageug.aspx?id=" + groupId, page, "btnSubmit1", "chkUser_" + annId, "on", "chkUser_" + bobId, "on");
            Assert.Contains("Put in the group: ", page);
            Assert.Contains("2 users.", page);
            // Checking a user who is already a member takes them out, so checking only ann removes
            // her and leaves bob.
            page = b.Post("manageug.aspx?id=" + groupId, page, "btnSubmit1", "chkUser_" + annId, "on");
            Assert.Contains("Taken out of the group: Annlast (" + ann + ")", page);
            Assert.Contains("1 users.", page);
            // An add followed by a removal is expected to send two mails with each subject, and
            // both changes reach ann's address.
            Assert.Equal(2, MailLines("Subject: User group " + group + " changed", 2));
            Assert.Equal(2, MailLines("Subject: Your user group " + group, 2));
            Assert.Equal(2, MailLines("To: " + ann + "@localhost", 2));

            // Bob, the last member, is deleted, then the group that is empty now; the administrator can't delete themself.
            string link = Delete(b.Post("users.aspx", b.Get("users.aspx"), "btnSearch1", "txtUserName1", bob), bobId);
            // Submitting the delete page's form must redirect back to the list.
            b.Post(link, b.Get(link), "btnSubmit1");
            Assert.EndsWith("users.aspx", b.Location);
            Assert.Contains("No user matches the search.", b.Post("users.aspx", b.Get("users.aspx"), "btnSearch1", "txtUserName1", bob));
            link = Delete(b.Post("usergroups.aspx", b.Get("usergroups.aspx"), "btnSearch1", "txtUserGroupName1", group), groupId);
            b.Post(link, b.Get(link), "btnSubmit1");
            Assert.EndsWith("usergroups.aspx", b.Location);
            Assert.Contains("No user group matches the search.", b.Post("usergroups.aspx", b.Get("usergroups.aspx"), "btnSearch1", "txtUserGroupName1", group));
            Assert.Contains("You cannot delete yourself.", b.Post("delete.aspx?id=1&type=1", b.Get("delete.aspx?id=1&type=1"), "btnSubmit1"));
        }

        /// <summary>
        /// The "&amp;" after the id keeps id=1 from matching id=12. The match runs to the closing
        /// quote and is HTML-decoded, so "&amp;amp;" becomes "&amp;" before the link is requested.
        /// </summary>
        static string Delete(string html, string id) { return System.Net.WebUtility.HtmlDecode(Regex.Match(html, "delete.aspx\\?id=" + id + "&[^\"]*").Value); }

        [Fact]
        public void A_user_who_is_no_administrator_is_sent_to_noaccess()
        {
            string userName = Db.Unique("plain");
            Db.NewUser("User", userName, "Plain1234");
            var b = new Browser();
            b.SignIn(userName, "Plain1234");
            // Each admin page must redirect instead of rendering for this user.
            foreach (string page in new[] { "users.aspx", "usergroups.aspx", "manageug.aspx?id=1" })
            {
                b.Get(page);
                Assert.EndsWith("noaccess.aspx", b.Location);
            }
        }
    }
}
