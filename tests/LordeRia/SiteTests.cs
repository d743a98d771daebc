/*
 * Drives the running site over HTTP, as a browser would. Browser keeps cookies between requests
 * and does not follow redirects. Instead it records each response's Location header, so tests can
 * check where a page sends the user. Post rebuilds an ASP.NET form from the HTML of the last page.
 * adminPassword is static and shared: a test that changes the admin password stores the new one
 * for the tests that run after it. This depends on xUnit running a class's tests one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The account jobs through the running site (test.sh starts it as scripts/start-web.sh does)
    /// at http://127.0.0.1:8080, following its forms as a browser does. The tests share the seeded
    /// administrator, whose password the password test changes.
    /// </summary>
    public class SiteTests
    {
        const string Site = "http://127.0.0.1:8080/";
        static string adminPassword = "Welcome1";

        /// <summary>A browser: keeps cookies, posts a page's form back with the fields set.</summary>
        class Browser
        {
            readonly CookieContainer cookies = new CookieContainer();
            /// <summary>
            /// Every response overwrites Location, so it is null when the latest response had no
            /// Location header.
            /// </summary>
            public string Location;

            public string Get(string page) { return Send(page, null); }

            public string Post(string page, string html, string button, params string[] fields)
            {
                // Maps each posted field name to its value, so a later assignment to the same name
                // replaces an earlier one.
                var form = new Dictionary<string, string>();
                foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
                {
                    string name = Attr(m.Value, "name"), type = Attr(m.Value, "type");
                    // Text and hidden inputs keep their values, HTML-decoded. Submit buttons and
                    // checkboxes are left out, so only the clicked button gets posted.
                    if (name != null && type != "submit" && type != "checkbox") form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
                    // ASP.NET prefixes a control's name with its containers, joined by '$'. The
                    // button is found by the ending "$" plus its id, for example "...$btnLogin1",
                    // and its value is sent with it.
                    if (name != null && name.EndsWith("$" + button)) form[name] = Attr(m.Value, "value");
                }
                // fields holds pairs of a short control id and a value. Every input whose name
                // ends in "$" plus the id gets that value, for example txtPassword1 sets
                // "...$txtPassword1".
                for (int i = 0; i < fields.Length; i += 2)
                    foreach (Match m in Regex.Matches(html, "name=\"([^\"]*\\$" + fields[i] + ")\""))
                        form[m.Groups[1].Value] = fields[i + 1];
                var body = new StringBuilder();
                // Each pair is URL-encoded and followed by '&', which leaves a trailing '&' on the
                // body.
                foreach (var kv in form) body.Append(WebUtility.UrlEncode(kv.Key) + "=" + WebUtility.UrlEncode(kv.Value) + "&");
                return Send(page, body.ToString());
            }

            string Send(string page, string body)
            {
                var request = (HttpWebRequest)WebRequest.Create(Site + page);
                request.CookieContainer = cookies;
                // Not following redirects keeps the redirect target in Location. The body returned
                // is then the body of the redirect response itself.
                request.AllowAutoRedirect = false;
                // The timeout is 120000 ms, that is, two minutes.
                request.Timeout = 120000;
                if (body != null)
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (var w = new StreamWriter(request.GetRequestStream())) w.Write(body);
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var r = new StreamReader(response.GetResponseStream()))
                {
                    Location = response.Headers["Location"];
                    return r.ReadToEnd();
                }
            }

            static string Attr(string tag, string name)
            {
                // Matches only a double-quoted attribute preceded by a space, and returns null
                // when the tag has no such attribute.
                var m = Regex.Match(tag, " " + name + "=\"([^\"]*)\"");
                return m.Success ? m.Groups[1].Value : null;
            }
        }

        /// <summary>Posts the login form; returns the page shown when it is not left.</summary>
        static string SignIn(Browser b, string user, string password)
        {
            // The login page is fetched first so that the post carries its hidden fields.
            return b.Post("login.aspx", b.Get("login.aspx"), "btnLogin1", "txtUserName1", user, "txtPassword1", password);
        }

        [Fact]
        public void SigningInShowsTheMasterPageAndItsLinksAndSigningOutEndsIt()
        {
            var b = new Browser();
            SignIn(b, "admin", adminPassword);
            // The redirect goes to msa.aspx or download.aspx, depending on whether the agreement
            // has already been accepted.
            Assert.Matches("(msa|download).aspx$", b.Location);
            string help = b.Get("help.aspx");
            Assert.Contains("href=\"userpassword.aspx\"", help);
            Assert.Contains("href=\"manageug.aspx\"", help);
            Assert.Contains("(admin)", help);
            b.Get("logout.aspx");
            b.Get("help.aspx");
            // After logging out, a page that needs a session redirects to login.aspx.
            Assert.EndsWith("login.aspx", b.Location);
        }

        [Fact]
        public void AgreeingToTheAgreementGoesOnToTheHomePage()
        {
            var b = new Browser();
            SignIn(b, "admin", adminPassword);
            // After the agreement is accepted, a later sign-in goes straight to download.aspx.
            b.Post("msa.aspx", b.Get("msa.aspx"), "btnSubmit1");
            Assert.EndsWith("download.aspx", b.Location);
            SignIn(b, "admin", adminPassword);
            Assert.EndsWith("download.aspx", b.Location);
        }

        [Theory]
        [InlineData("admin", "Wrong1pass", "Invalid user name or password.")]
        [InlineData("", "Wrong1pass", "Enter your user name.")]
        public void AWrongPasswordOrAnEmptyFieldShowsItsMessage(string user, string password, string message)
        {
            var b = new Browser();
            Assert.Contains(message, SignIn(b, user, password));
            // A failed sign-in gives no redirect: the response is the login page with its message.
            Assert.Null(b.Location);
        }

        [Fact]
        public void APageOpenedWithoutSigningInSendsToLogin()
        {
            var b = new Browser();
            b.Get("userpassword.aspx");
            Assert.EndsWith("login.aspx", b.Location);
        }

        [Fact]
        public void AChangedPasswordHoldsAfterSigningInAgain()
        {
            var b = new Browser();
            SignIn(b, "admin", adminPassword);
            string page = b.Get("userpassword.aspx");
            // Ticks modulo 100000 adds up to five digits, so each run chooses a password that the
            // history rule has not yet seen.
            string newPassword = "Changed" + System.DateTime.Now.Ticks % 100000;
            page = b.Post("userpassword.aspx", page, "btnSubmit1", "txtPassword1", newPassword, "txtConfirmPassword1", newPassword);
            // The first submit only shows a warning with the btnSubmitWarning1 button. The change
            // happens when that button is posted.
            Assert.Contains("btnSubmitWarning1", page);
            Assert.Contains("Your password has been changed.", b.Post("userpassword.aspx", page, "btnSubmitWarning1"));
            b.Get("logout.aspx");
            // The old password is refused before adminPassword is switched to the new one.
            Assert.Contains("Invalid user name or password.", SignIn(b, "admin", adminPassword));
            adminPassword = newPassword;
            SignIn(b, "admin", adminPassword);
            Assert.Matches("(msa|download).aspx$", b.Location);
        }

        [Fact]
        public void AnAdministratorSetsAUsersPassword()
        {
            var b = new Browser();
            SignIn(b, "admin", adminPassword);
            // The page text shows that UserID=1 is the System Administrator account, the same
            // account the tests sign in as.
            string page = b.Get("password.aspx?UserID=1");
            Assert.Contains("Enter the new password for System Administrator.", page);
            string newPassword = "SetByAdmin" + System.DateTime.Now.Ticks % 100000;
            page = b.Post("password.aspx?UserID=1", page, "btnSubmit1", "txtPassword1", newPassword, "txtConfirmPassword1", newPassword);
            Assert.Contains("The password of System Administrator has been changed.", page);
            adminPassword = newPassword;
            // Signing in with a new Browser confirms the password with a fresh session.
            SignIn(new Browser(), "admin", adminPassword);
        }

        [Fact]
        public void AUserWhoIsNoAdministratorGetsNoAdministrationLinksAndNoAccessToTheirPages()
        {
            string userName = Db.Unique("plain");
            // The user is inserted straight into the database and has no administrator rights.
            Db.NewUser("User", userName, "Plain1234");
            var b = new Browser();
            SignIn(b, userName, "Plain1234");
            Assert.DoesNotContain("manageug.aspx", b.Get("help.aspx"));
            b.Get("password.aspx?UserID=1");
            // A plain user who opens an administration page is redirected to noaccess.aspx.
            Assert.EndsWith("noaccess.aspx", b.Location);
            Assert.Contains("You do not have access to the page you asked for.", b.Get("noaccess.aspx"));
        }

        [Fact]
        public void AnUnhandledErrorShowsTheErrorPage()
        {
            Assert.Contains("An error occurred while processing your request.", new Browser().Get("nosuchpage.aspx"));
        }

        [Fact]
        public void TheLengthComplexityAndHistoryRulesRefuseTheirPasswords()
        {
            var b = new Browser();
            SignIn(b, "admin", adminPassword);
            string page = b.Get("userpassword.aspx");
            // Each pair holds a refused password and part of its message. The current admin
            // password is refused by the history rule.
            foreach (var refused in new[] { new[] { "Ab1", "at least 8 characters" }, new[] { "alllower1", "an upper-case letter" }, new[] { adminPassword, "one of your last passwords" } })
            {
                string shown = b.Post("userpassword.aspx", page, "btnSubmit1", "txtPassword1", refused[0], "txtConfirmPassword1", refused[0]);
                Assert.Contains(refused[1], shown);
                // No confirmation warning appears, which shows that the refused password never
                // reached the confirm step.
                Assert.DoesNotContain("btnSubmitWarning1", shown);
            }
        }
    }
}
