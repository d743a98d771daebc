/*
 * Drives the running site's download and upload pages as a signed-in browser, against fixtures the
 * constructor writes straight into PostgreSQL and onto disk. Because xUnit builds a new instance
 * for each test, each test gets its own prefix, user, two entities and three files, and the user
 * may reach only the first entity. Assertions look for the prefixed file names in the returned
 * HTML, post form fields back with Browser.Post, and check the access rows the site records. Sql
 * and NewFile are the only ways this class writes to the database.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// download.aspx and upload.aspx through the running site. Each test puts in three files, two for
    /// one entity and one for another, as the file mover would: each file in the site's App_Data and
    /// its rows in the database; and a user who may reach the first entity.
    /// </summary>
    [Collection("Database")]
    public class FileTests
    {
        /// <summary>
        /// The folder is found by walking up four levels from the test binaries into the site's
        /// source tree, so the site must read files from this same App_Data.
        /// </summary>
        static readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../002_LordeRia/src/LordeRia/App_Data");
        /// <summary>
        /// A unique prefix and user name per instance keep rows from other tests and earlier runs
        /// out of the name-based checks.
        /// </summary>
        readonly string prefix = Db.Unique("f"), userName = Db.Unique("u");
        readonly int entity1, entity2, userID, link1, link2, link3;

        public FileTests()
        {
            // Entities are inserted with plain SQL and only a first name; RETURNING gives Sql a
            // scalar to cast to int.
            entity1 = Sql("INSERT INTO entity (entityname1) VALUES (@p0) RETURNING entityid", prefix + "One");
            entity2 = Sql("INSERT INTO entity (entityname1) VALUES (@p0) RETURNING entityid", prefix + "Two");
            userID = Db.NewUser("Reader", userName, "Secret1pass");
            // RETURNING 0 is there so that ExecuteScalar yields an int for the cast in Sql; an
            // insert without it gives null, and the cast would throw.
            Sql("INSERT INTO entityusergroupaccess (entityid, userid) VALUES (@p0, @p1) RETURNING 0", entity1, userID);
            // Sizes and dates serve the search test: only b is large and dated in the later month,
            // while a and c are small and earlier, and c belongs to the entity the user cannot
            // reach.
            link1 = NewFile(prefix + "a.txt", 100, new DateTime(2026, 1, 10), entity1);
            link2 = NewFile(prefix + "b.txt", 3000, new DateTime(2026, 3, 10), entity1);
            link3 = NewFile(prefix + "c.txt", 100, new DateTime(2026, 1, 10), entity2);
        }

        [Fact]
        public void AUserSeesTheFilesOfTheEntityThatTheyReachAndFindsThemByNameDatesAndSize()
        {
            var b = SignIn(userName, "Secret1pass");
            // The default listing shows only the reachable entity's files, so c, which sits on the
            // second entity, must be absent.
            string page = b.Get("download.aspx");
            Assert.Contains(prefix + "a.txt", page);
            Assert.Contains(prefix + "b.txt", page);
            Assert.DoesNotContain(prefix + "c.txt", page);
            // Post resubmits the fetched page's form with the named button and field pairs; the
            // upper-case A still finds a.txt, so the name search ignores case.
            string found = b.Post("download.aspx", page, "btnSearch1", "txtOriginalFileName1", prefix + "A");
            Assert.Contains(prefix + "a.txt", found);
            Assert.DoesNotContain(prefix + "b.txt", found);
            // An upload-date range around b's date keeps b and drops a.
            found = b.Post("download.aspx", page, "btnSearch1", "txtStartUploadDate1", "2026-03-01", "txtEndUploadDate1", "2026-03-10");
            Assert.Contains(prefix + "b.txt", found);
            Assert.DoesNotContain(prefix + "a.txt", found);
            // Min with size 2 keeps b at 3000 and drops a at 100, so the entered size is scaled
            // before the comparison: taken as bytes, 2 would keep a too.
            found = b.Post("download.aspx", page, "btnSearch1", "sltFileRange1", "Min", "txtFileSize1", "2");
            Assert.Contains(prefix + "b.txt", found);
            Assert.DoesNotContain(prefix + "a.txt", found);
        }

        [Fact]
        public void AnEndDateBeforeTheStartDateIsRefused()
        {
            var b = SignIn(userName, "Secret1pass");
            string page = b.Post("download.aspx", b.Get("download.aspx"), "btnSearch1", "txtStartUploadDate1", "2026-03-01", "txtEndUploadDate1", "2026-02-01");
            Assert.Contains("The end date is before the start date.", page);
        }

        [Fact]
        public void DownloadingAFileGivesItsBytesAndRecordsTheAccess()
        {
            var b = SignIn(userName, "Secret1pass");
            // A download by link id answers with the saved file's bytes, which NewFile wrote as
            // "content of " followed by the name.
            Assert.Equal("content of " + prefix + "a.txt", b.Get("download.aspx?FilesXEntitiesID=" + link1));
            // Access type 1 records a download, and exactly one such row must exist for this link
            // and user.
            Assert.Equal(1, Sql("SELECT count(*)::int FROM filesxentitiesaccess WHERE filesxentitiesid = @p0 AND userid = @p1 AND accesstype = 1", link1, userID));
            // link3 belongs to the entity the user has no access row for, so the site redirects,
            // and Location shows where.
            b.Get("download.aspx?FilesXEntitiesID=" + link3);
            Assert.EndsWith("noaccess.aspx", b.Location);
        }

        [Fact]
        public void AFileAssignedToASecondEntityIsListedUnderIt()
        {
            int entity3 = Sql("INSERT INTO entity (entityname1) VALUES (@p0) RETURNING entityid", prefix + "Three");
            Sql("INSERT INTO entityusergroupaccess (entityid, userid) VALUES (@p0, @p1) RETURNING 0", entity3, userID);
            var b = SignIn(userName, "Secret1pass");
            string page = b.Get("download.aspx");
            // The posts that follow reuse the page returned here, which must still hold the file's
            // selection for the assignment to find it.
            page = b.Post("download.aspx", page, "btnAssignFile1", CheckBox(page, prefix + "a.txt"), "on");
            Assert.Contains("Check at least one entity.", b.Post("download.aspx", page, "btnAssignFile1"));
            page = b.Post("download.aspx", page, "btnAssignFile1", CheckBox(page, prefix + "Three"), "on");
            Assert.Contains("The files were assigned.", page);
            Assert.Matches(prefix + "a.txt</a></td><td>" + prefix + "Three<", page);
            // Upload type 2 marks a link made by assignment, and exactly one such link must exist
            // for the new entity.
            Assert.Equal(1, Sql("SELECT count(*)::int FROM filesxentities WHERE entityid = @p0 AND uploadtype = 2", entity3));
        }

        [Fact]
        public void ADeletedFileIsNoLongerListed()
        {
            var b = SignIn(userName, "Secret1pass");
            string page = b.Get("download.aspx");
            // Pressing delete with nothing checked must be refused before any file is touched.
            Assert.Contains("Check at least one file.", b.Post("download.aspx", page, "btnDelete1"));
            page = b.Post("download.aspx", page, "btnDelete1", CheckBox(page, prefix + "b.txt"), "on");
            Assert.Contains("The files were deleted.", page);
            Assert.DoesNotContain(prefix + "b.txt", page);
            Assert.Contains(prefix + "a.txt", page);
            // Access type 2 records the deletion as an access row on b's link.
            Assert.Equal(1, Sql("SELECT count(*)::int FROM filesxentitiesaccess WHERE filesxentitiesid = @p0 AND accesstype = 2", link2));
        }

        [Fact]
        public void TheAdministratorSeesEveryFile()
        {
            var b = SignIn("admin", Browser.AdminPassword);
            // Searching by the prefix alone narrows the administrator's listing to this test's
            // three files, including c on the entity the user cannot reach.
            string page = b.Post("download.aspx", b.Get("download.aspx"), "btnSearch1", "txtOriginalFileName1", prefix);
            foreach (string name in new[] { "a", "b", "c" })
                Assert.Contains(prefix + name + ".txt", page);
        }

        [Fact]
        public void UploadShowsTheLicenceRefusal()
        {
            var b = SignIn(userName, "Secret1pass");
            // The expected text is HTML-encoded, with &#39; for each quote, because it is read
            // from the page as served.
            Assert.Contains("a valid license could not be granted for the type &#39;Briderix.PowerWEB.FileUpload.UploadManager&#39;", b.Get("upload.aspx"));
        }

        static Browser SignIn(string user, string password)
        {
            var b = new Browser();
            b.SignIn(user, password);
            return b;
        }

        /// <summary>The name of the check box on the grid's row that shows text.</summary>
        static string CheckBox(string page, string text)
        {
            // Finds a cbxSelect1 input name whose table row, before its closing tr, holds text
            // followed by "<" as a whole cell's text; Singleline lets the dot span line breaks.
            // Returns an empty string when nothing matches.
            return Regex.Match(page, "name=\"([^\"]*cbxSelect1)\"(?:(?!</tr>).)*>" + Regex.Escape(text) + "<", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>A file in the site's folder and its rows, uploaded by the administrator; returns its link's id.</summary>
        int NewFile(string name, int size, DateTime uploaded, int entityID)
        {
            // The saved name is a fresh GUID without dashes, so files on disk do not clash; the
            // row keeps the original name apart from it.
            string saved = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, saved), "content of " + name);
            int fileID = Sql("INSERT INTO files (originalfilename, savedfilename, filesize, uploaddate, userid) VALUES (@p0, @p1, @p2, @p3, 1) RETURNING fileid",
                name, saved, size, uploaded);
            return Sql("INSERT INTO filesxentities (fileid, entityid) VALUES (@p0, @p1) RETURNING filesxentitiesid", fileID, entityID);
        }

        static int Sql(string sql, params object[] values)
        {
            // Each call opens and disposes its own connection with no transaction, so every
            // fixture is committed at once and is visible to the site.
            using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Username=postgres;Database=lorderia"))
            using (var cmd = new NpgsqlCommand(sql, pg))
            {
                pg.Open();
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
                // The direct cast needs the scalar to be a boxed int, which is why the counts in
                // the SQL are cast with ::int.
                return (int)cmd.ExecuteScalar();
            }
        }
    }
}
