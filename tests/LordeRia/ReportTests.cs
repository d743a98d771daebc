/*
 * Tests the three report pages and who may run them, by seeding rows straight into PostgreSQL and
 * then driving the site as the administrator or as a fresh user. Run posts the criteria, expects a
 * redirect to reportgen.aspx and fetches the file, turning a PDF into text with the external
 * pdftotext tool and reading Excel output as UTF-8. Each test filters by a unique last name and
 * today's date so only its own rows can reach a report, then checks that just the wanted names
 * appear. The mailed case instead reads the attachment back out of the mail log.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DravaNo;
using global::LordeRia;
using Npgsql;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The report pages through the running site: criteria in, a PDF (read with pdftotext) or an
    /// Excel file out through reportgen.aspx, or the file mailed to the signed-in user; and who may
    /// run a report.
    /// </summary>
    [Collection("Database")]
    public class ReportTests
    {
        /// <summary>
        /// Formatting with MM/dd/yyyy under the invariant culture fixes the date text whatever the
        /// machine's culture; tests use it as both start and end, so only rows dated today qualify.
        /// </summary>
        static readonly string today = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        /// <summary>Runs SQL on the PostgreSQL database behind the stand-in; @p0, @p1... are the values.</summary>
        static int Pg(string sql, params object[] values)
        {
            using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Username=postgres;Database=lorderia"))
            using (var cmd = new NpgsqlCommand(sql, pg))
            {
                pg.Open();
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                // The ?? 0 lets statements without RETURNING, whose scalar is null, return 0
                // instead of failing.
                return Convert.ToInt32(cmd.ExecuteScalar() ?? 0);
            }
        }

        /// <summary>A file uploaded by the user to the entity, days ago; returns its filesxentities id.</summary>
        static int NewFile(string name, int userId, int entityId, long size, int uploadType, int daysAgo = 0)
        {
            // The original name doubles as the saved name because no file is written for reports;
            // the upload time is now minus daysAgo days, so a daysAgo of 10 falls outside a
            // today-only range.
            int fileId = Pg("INSERT INTO files (originalfilename, savedfilename, filesize, uploaddate, userid) " +
                "VALUES (@p0, @p0, @p1, localtimestamp - make_interval(days => @p2), @p3) RETURNING fileid", name, size, daysAgo, userId);
            return Pg("INSERT INTO filesxentities (fileid, entityid, uploadtype) VALUES (@p0, @p1, @p2) RETURNING filesxentitiesid",
                fileId, entityId, uploadType);
        }

        static void NewAccess(int filesXEntitiesId, int userId, Enums.AccessType type)
        {
            Pg("INSERT INTO filesxentitiesaccess (fileaccessdate, filesxentitiesid, userid, accesstype) VALUES (localtimestamp, @p0, @p1, @p2)",
                filesXEntitiesId, userId, (int)type);
        }

        static string PdfText(byte[] pdf)
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, pdf);
            // Given "-" as its output, pdftotext writes the text to standard output, which is read
            // to the end; the tool must be on the path.
            var psi = new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(psi))
                return p.StandardOutput.ReadToEnd();
        }

        /// <summary>Posts a report page's criteria in the format given; returns the text of the file made.</summary>
        static string Run(Browser b, string page, string format, params string[] fields)
        {
            // The format field is appended after the caller's criteria, and the page must then
            // redirect to reportgen.aspx, from which the file is fetched.
            b.Post(page, b.Get(page), "btnSubmit1", fields.Concat(new[] { "sltReportFormat1", format }).ToArray());
            Assert.EndsWith("reportgen.aspx", b.Location);
            byte[] file = b.GetBytes("reportgen.aspx");
            // Excel output is compared as UTF-8 text, so the names must appear in it as plain
            // text.
            return format == "Excel" ? Encoding.UTF8.GetString(file) : PdfText(file);
        }

        [Fact]
        public void TheFileUploadReportHoldsJustTheUploadsAskedFor()
        {
            string last = Db.Unique("Uploader");
            int user = Db.NewUser(last);
            int entity;
            using (var conn = Db.Open())
                entity = Db.NewEntity(conn, Db.Unique("UpEnt")).EntityID;
            // Each name tests one criterion: "in" matches everything, "copied" has the Copy upload
            // type, "old" is ten days back, and "small" is 100 bytes.
            string[] names = { Db.Unique("in"), Db.Unique("copied"), Db.Unique("old"), Db.Unique("small") };
            NewFile(names[0], user, entity, 4096, (int)Enums.UploadType.Upload);
            NewFile(names[1], user, entity, 4096, (int)Enums.UploadType.Copy);
            NewFile(names[2], user, entity, 4096, (int)Enums.UploadType.Upload, 10);
            NewFile(names[3], user, entity, 100, (int)Enums.UploadType.Upload);
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            foreach (string format in new[] { "PDF", "Excel" })
            {
                // Upload type 1 keeps the Upload files and drops the Copy one; Over with size 1
                // drops the 100-byte file, so the bound lies above 100 bytes.
                string text = Run(b, "report1.aspx", format, "txtStartUploadDate1", today, "txtEndUploadDate1", today, "txtLastName1", last,
                    "lbUploadType1", "1", "sltFileRange1", "Over", "txtFileSize1", "1");
                Assert.Contains(names[0], text);
                // The size appears as 4,096, with a thousands separator, in both formats.
                Assert.Contains("4,096", text);
                foreach (string name in names.Skip(1))
                    Assert.DoesNotContain(name, text);
            }
        }

        [Fact]
        public void TheFileAccessReportIsMailedWithJustTheAccessesAskedForInTheUsersEntities()
        {
            string last = Db.Unique("Accessor"), user = Db.Unique("a"), email = user + "@example.org";
            int userId = Db.NewUser(last, user, "Passw0rdX");
            Pg("UPDATE users SET emailaddress = @p0 WHERE userid = @p1", email, userId);
            // This user alone is granted report 2, the report this test posts to.
            Pg("INSERT INTO reportusergroupaccess (reportid, userid) VALUES (2, @p0)", userId);
            int entity, other;
            using (var conn = Db.Open())
            {
                entity = Db.NewEntity(conn, Db.Unique("AccEnt")).EntityID;
                other = Db.NewEntity(conn, Db.Unique("OtherEnt")).EntityID;
            }
            // Only the first entity is reachable, so the access to "theirs" on the other entity
            // must stay out of the report even though the same user made it.
            Pg("INSERT INTO entityusergroupaccess (entityid, userid) VALUES (@p0, @p1)", entity, userId);
            string mine = Db.Unique("mine"), theirs = Db.Unique("theirs");
            int link = NewFile(mine, userId, entity, 10, 1);
            NewAccess(link, userId, Enums.AccessType.Download);
            // Both a Download and a Delete access are dated today on the user's own link, and
            // access type 1 keeps only the Download.
            NewAccess(link, userId, Enums.AccessType.Delete);
            NewAccess(NewFile(theirs, userId, other, 10, 1), userId, Enums.AccessType.Download);
            var b = new Browser();
            b.SignIn(user, "Passw0rdX");
            string[] criteria = { "txtStartAccessDate1", today, "txtEndAccessDate1", today, "txtLastName1", last, "lbAccessType1", "1" };
            string excel = Run(b, "report2.aspx", "Excel", criteria);
            // With PDFEmail the report is mailed instead of redirected, so the page itself is
            // checked for the confirmation.
            string page = b.Post("report2.aspx", b.Get("report2.aspx"), "btnSubmit1", criteria.Concat(new[] { "sltReportFormat1", "PDFEmail" }).ToArray());
            Assert.Contains("The report has been sent to your e-mail address.", page);
            string mail = File.ReadAllText("/tmp/lorderia-mail.log");
            // The last "To:" for this address marks this test's message in the log, and everything
            // before it is dropped.
            mail = mail.Substring(mail.LastIndexOf("To: " + email));
            Assert.Contains("filename=FileAccess.pdf", mail);
            // The attachment's base64 appears in the log as b'...' chunks; they are taken in order
            // from the attachment's filename onward, joined and decoded into the PDF.
            string base64 = string.Concat(Regex.Matches(mail.Substring(mail.IndexOf("filename=FileAccess.pdf")), @"b'([A-Za-z0-9+/=]+)'")
                .Cast<Match>().Select(m => m.Groups[1].Value));
            foreach (string text in new[] { excel, PdfText(Convert.FromBase64String(base64)) })
            {
                Assert.Contains(mine, text);
                Assert.Contains("Download", text);
                // "Delete" must not appear, because the Delete access is filtered out by type.
                Assert.DoesNotContain("Delete", text);
                Assert.DoesNotContain(theirs, text);
            }
        }

        [Fact]
        public void TheSignInReportHoldsJustTheSignInsAskedFor()
        {
            string last = Db.Unique("Signer"), user = Db.Unique("s"), other = Db.Unique("o");
            Db.NewUser(last, user, "Passw0rdX");
            Db.NewUser(Db.Unique("Other"), other, "Passw0rdX");
            // Each sign-in uses a new Browser, so the three attempts are separate: a failed and a
            // good one for user, and a failed one for other.
            new Browser().SignIn(user, "Wrong1pass");
            new Browser().SignIn(user, "Passw0rdX");
            new Browser().SignIn(other, "Wrong1pass");
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            foreach (string format in new[] { "PDF", "Excel" })
            {
                string text = Run(b, "report3.aspx", format, "txtStartAccessDate1", today, "txtEndAccessDate1", today,
                    "sltLoginStatus1", "Failed", "txtLastName1", last);
                Assert.Contains(user, text);
                Assert.Contains("Failed", text);
                Assert.DoesNotContain("Succeeded", text);
                Assert.DoesNotContain(other, text);
            }
            string page = b.Post("report3.aspx", b.Get("report3.aspx"), "btnSubmit1", "txtStartAccessDate1", today,
                "txtEndAccessDate1", today, "sltLoginStatus1", "Succeeded", "txtLastName1", Db.Unique("Nobody"));
            // Criteria that match nothing show a message and make no file, so there is no redirect
            // and Location stays null.
            Assert.Contains("No rows match these criteria: no report was made.", page);
            Assert.Null(b.Location);
        }

        [Theory]
        [InlineData("12/02/2026", "12/01/2026", "1", "Enter the end date")]
        [InlineData("12/01/2026", "12/02/2026", null, "Choose at least one upload type.")]
        public void AStartAfterTheEndOrNoUploadTypeIsRefused(string start, string end, string type, string message)
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            string[] fields = { "txtStartUploadDate1", start, "txtEndUploadDate1", end, "lbUploadType1", type };
            // When type is null only the two date pairs are posted, so no upload type field is
            // sent at all.
            string page = b.Post("report1.aspx", b.Get("report1.aspx"), "btnSubmit1", fields.Take(type == null ? 4 : 6).ToArray());
            Assert.Contains(message, page);
            Assert.Null(b.Location);
        }

        [Fact]
        public void AUserGivenOneReportSeesOnlyItAndGetsNoAccessToAnother()
        {
            string last = Db.Unique("Runner"), user = Db.Unique("r");
            Db.NewUser(last, user, "Passw0rdX");
            var admin = new Browser();
            admin.SignIn("admin", Browser.AdminPassword);
            // For report 2, btnAdd1 opens the picker, the search narrows it to the new user by
            // last name, and posting the checked box grants the report.
            string page = admin.Post("managereport.aspx?id=2", admin.Get("managereport.aspx?id=2"), "btnAdd1");
            page = admin.Post("managereport.aspx?id=2", page, "btnSearch1", "txtReportName1", last);
            // Here the last name only has to appear somewhere after the box within its row, not as
            // a whole cell's text.
            string box = Regex.Match(page, "name=\"([^\"]*cbxSelect1)\"(?:(?!</tr>).)*" + last, RegexOptions.Singleline).Groups[1].Value;
            page = admin.Post("managereport.aspx?id=2", page, "btnSubmit1", box, "on");
            Assert.Contains("may now run File Access", page);
            Assert.Contains(last, page);
            var b = new Browser();
            b.SignIn(user, "Passw0rdX");
            page = b.Get("reports.aspx");
            // The reports list links only the granted report and shows no management link to a
            // user who is not an administrator.
            Assert.Contains("href=\"report2.aspx\"", page);
            Assert.DoesNotContain("href=\"report1.aspx\"", page);
            Assert.DoesNotContain("managereport.aspx", page);
            b.Get("report1.aspx");
            Assert.EndsWith("noaccess.aspx", b.Location);
        }

        [Fact]
        public void CanAccessReportLetsInAdministratorsAndThoseGivenANotAdminOnlyReport()
        {
            ClientConfig.Restore();
            var report = new Report();
            var admin = new User { UserName = "admin" };
            using (var conn = Db.Open())
                Assert.True(admin.Login(conn, new DBAccess(), Browser.AdminPassword));
            int direct = Db.NewUser(Db.Unique("Direct")), member = Db.NewUser(Db.Unique("Member")), none = Db.NewUser(Db.Unique("None"));
            int group = Pg("INSERT INTO usergroup (usergroupname) VALUES (@p0) RETURNING usergroupid", Db.Unique("RptGroup"));
            Pg("INSERT INTO usergroupuser (usergroupid, userid) VALUES (@p0, @p1)", group, member);
            // direct is granted reports 1 and 3 by user id, the group containing member is granted
            // report 2, and none is granted nothing.
            Pg("INSERT INTO reportusergroupaccess (reportid, userid) VALUES (1, @p0), (3, @p0)", direct);
            Pg("INSERT INTO reportusergroupaccess (reportid, usergroupid) VALUES (2, @p0)", group);
            Assert.True(report.CanAccessReport(admin, 3));
            Assert.True(report.CanAccessReport(new User { UserID = direct }, 1));
            Assert.False(report.CanAccessReport(new User { UserID = direct }, 2));
            // direct holds a grant for report 3 yet is refused, so report 3 is open only to
            // administrators whatever a user is granted.
            Assert.False(report.CanAccessReport(new User { UserID = direct }, 3));
            // member has no grant row of its own, so its access to report 2 comes through the user
            // group.
            Assert.True(report.CanAccessReport(new User { UserID = member }, 2));
            Assert.False(report.CanAccessReport(new User { UserID = none }, 1));
        }
    }
}
