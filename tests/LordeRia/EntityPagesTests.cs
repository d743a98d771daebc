/*
 * Drives the entity pages of the running site with a Browser signed in as admin. Each step posts a
 * page's own form back with Post and checks the result in three places: the returned HTML, the
 * Location of a redirect, and the entity read back with Load. Names pulls the listed names out of
 * a page, so list assertions compare whole sequences in order. Some tests build their entities and
 * groups outside the pages, so that only the page under test is driven.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DravaNo;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The entity pages (entities, entdetails, delete) through the running site, signed in as the
    /// seeded administrator.
    /// </summary>
    [Collection("Database")]
    public class EntityPagesTests
    {
        static Browser Admin()
        {
            var b = new Browser();
            b.SignIn("admin", Browser.AdminPassword);
            return b;
        }

        static string Search(Browser b, string text)
        {
            return b.Post("entities.aspx", b.Get("entities.aspx"), "btnSearch1", "txtEntityName1", text);
        }

        static string[] Names(string page)
        {
            // Takes the first cell of each row whose third cell opens with a link to entdetails;
            // HtmlDecode turns entities such as &#39; back into characters.
            return Regex.Matches(page, "<td>([^<]*)</td><td>[^<]*</td><td><a href=\"entdetails").Cast<Match>()
                .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();
        }

        static Entity Load(int id)
        {
            var e = new Entity { EntityID = id };
            // Reads the entity on a connection of its own, so it sees what the site saved.
            using (var conn = Db.Open()) e.GetData(conn, new DBAccess());
            return e;
        }

        [Fact]
        public void TheListIsSearchedPagedAndSorted()
        {
            string prefix = Db.Unique("List");
            int[] ids;
            using (var conn = Db.Open())
                ids = Enumerable.Range(0, 12).Select(i => Db.NewEntity(conn, prefix + i.ToString("00")).EntityID).ToArray();
            var b = Admin();
            string page = b.Get("entities.aspx");
            // Without a search, the first page is full and links to the next.
            Assert.Equal(10, Names(page).Length);
            Assert.Contains("lnkNext", page);
            page = Search(b, prefix);
            // The search shows the first ten in name order, each entity as its two names.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => prefix + i.ToString("00") + " Two"), Names(page));
            Assert.Contains("href=\"manageemail.aspx?id=" + ids[0] + "&amp;from=entity\"", page);
            Assert.Contains("href=\"managessg.aspx?id=" + ids[0] + "&amp;from=entity\"", page);
            // In the delete link the space in the name is encoded as +, and type is 3 here where
            // group links use 2.
            Assert.Contains("href=\"delete.aspx?id=" + ids[0] + "&amp;name=" + prefix + "00+Two&amp;type=3\"", page);
            Assert.DoesNotContain("lnkPrevious", page);
            page = b.Post("entities.aspx", page, null, "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnkNext");
            Assert.Equal(new[] { prefix + "10 Two", prefix + "11 Two" }, Names(page));
            Assert.DoesNotContain("lnkNext", page);
            // Sorting by name reverses the order and shows the first page again: prefix11 down to
            // prefix02.
            page = b.Post("entities.aspx", page, null, "__EVENTTARGET", "ctl00$ContentPlaceHolder1$gvEntities1", "__EVENTARGUMENT", "Sort$EntityName");
            Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(i => prefix + i.ToString("00") + " Two"), Names(page));
            page = b.Post("entities.aspx", page, null, "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnkNext");
            // The next page then holds prefix01 and prefix00.
            Assert.Equal(new[] { prefix + "01 Two", prefix + "00 Two" }, Names(page));
            page = Search(b, prefix + "x");
            // Replacing ' with &#39; lets the message match whether or not the page encodes the
            // apostrophe.
            Assert.Contains("No entity&#39;s name starts with", page.Replace("'", "&#39;"));
            Assert.Empty(Names(page));
        }

        [Fact]
        public void AnAddedEntityIsSavedWithItsFields()
        {
            string name = Db.Unique("Add");
            var b = Admin();
            b.Post("entities.aspx", b.Get("entities.aspx"), "btnAdd1");
            Assert.EndsWith("entdetails.aspx", b.Location);
            // Post sets a field through any matching name attribute, so the two select controls
            // are set here even though Post copies only input tags from the page.
            b.Post("entdetails.aspx", b.Get("entdetails.aspx"), "btnSubmit1", "txtEntityName1", name, "txtEntityName2", "Second",
                "txtExternalID1", "EXT-1", "txtDescription1", "Added here", "txtExpireFiles1", "30", "txtMaxFileSize1", "12.5",
                "txtMaxRequestSize1", "40", "sltEncryptFiles1", "1", "sltEncryptionKeySize1", "192");
            Assert.EndsWith("entities.aspx", b.Location);
            string page = Search(b, name);
            Assert.Equal(new[] { name + " Second" }, Names(page));
            var e = Load(int.Parse(Regex.Match(page, "entdetails.aspx\\?id=(\\d+)").Groups[1].Value));
            // Elements of object[] are compared with Equals, so each type must match: 12.5m and
            // 40m are decimals, and the others are ints.
            Assert.Equal(new object[] { "EXT-1", "Added here", 30, 12.5m, 40m, 1, 192 },
                new object[] { e.ExternalID, e.Description, e.ExpirationDays, e.MaxFileSize, e.MaxRequestSize, e.EncryptFiles, e.EncryptionKeySize });
        }

        [Fact]
        public void AnEditedEntityShowsItsChangeInTheList()
        {
            int id;
            string name = Db.Unique("Edit");
            using (var conn = Db.Open()) id = Db.NewEntity(conn, name).EntityID;
            var b = Admin();
            string page = b.Get("entdetails.aspx?id=" + id);
            Assert.Contains("value=\"" + name + "\"", page);
            // Only the description and the largest file size are set; the other inputs go back as
            // the page showed them.
            b.Post("entdetails.aspx?id=" + id, page, "btnSubmit1", "txtDescription1", "Changed description", "txtMaxFileSize1", "99");
            Assert.EndsWith("entities.aspx", b.Location);
            Assert.Contains("<td>" + name + " Two</td><td>Changed description</td>", Search(b, name));
            Assert.Equal(99m, Load(id).MaxFileSize);
            // The external id, which the edit did not touch, is still X1.
            Assert.Equal("X1", Load(id).ExternalID);
        }

        [Fact]
        public void ADeletedEntityIsGoneFromTheList()
        {
            int id;
            string name = Db.Unique("Del");
            using (var conn = Db.Open()) id = Db.NewEntity(conn, name).EntityID;
            var b = Admin();
            // The delete link is taken from the search result, and HtmlDecode turns its &amp; back
            // into &.
            string link = WebUtility.HtmlDecode(Regex.Match(Search(b, name), "href=\"(delete.aspx[^\"]*)\"").Groups[1].Value);
            string page = b.Get(link);
            Assert.Contains("Delete " + name + " Two?", page);
            b.Post(link, page, "btnSubmit1");
            Assert.EndsWith("entities.aspx", b.Location);
            Assert.Empty(Names(Search(b, name)));
            // The entity is only marked deleted, so it still loads.
            Assert.Equal(1, Load(id).IsDeleted);
        }

        [Fact]
        public void AnEntityGroupWithEntitiesIsNotDeletedAnEmptyOneIs()
        {
            var dba = new DBAccess();
            var g = new global::LordeRia.EntityGroup { EntityGroupName = Db.Unique("Grp"), Description = "" };
            DataTable ents = Db.Table("intEntityID");
            using (var conn = Db.Open())
            {
                Assert.Equal(0, g.Add(conn, dba));
                // The group's id is found in its DataTable list, and the group is given one entity
                // so that the page must refuse the delete.
                g.EntityGroupID = Convert.ToInt32(g.GetList(conn, dba, new DataTable(), 0, 0, "ASC").Rows.Cast<DataRow>()
                    .Single(r => (string)r["strEntityGroupName"] == g.EntityGroupName)["intEntityGroupID"]);
                ents.Rows.Add(Db.NewEntity(conn, Db.Unique("Ent")).EntityID.ToString());
                g.AssignEntities(conn, dba, ents);
            }
            var b = Admin();
            string link = "delete.aspx?id=" + g.EntityGroupID + "&name=" + g.EntityGroupName + "&type=2";
            string page = b.Post(link, b.Get(link), "btnSubmit1");
            // A null Location means the delete page stayed and showed why.
            Assert.Null(b.Location);
            Assert.Contains(g.EntityGroupName + " cannot be deleted while other items are linked to it.", page);
            using (var conn = Db.Open()) g.UnassignEntities(conn, dba, ents);
            // Once the group is empty, posting the refusal page again deletes it and redirects to
            // the group list.
            b.Post(link, page, "btnSubmit1");
            Assert.EndsWith("entitygroups.aspx", b.Location);
            // GetData answers 1190 for the removed group, the same code EntityGroupTests expects.
            using (var conn = Db.Open()) Assert.Equal(1190, new global::LordeRia.EntityGroup { EntityGroupID = g.EntityGroupID }.GetData(conn, dba));
        }

        [Fact]
        public void ASecondEntityOfTheSameNamesIsRefusedWithAMessage()
        {
            string name = Db.Unique("Twice");
            using (var conn = Db.Open()) Db.NewEntity(conn, name);
            var b = Admin();
            // Both names are the same as the existing entity's, but the external id differs.
            string page = b.Post("entdetails.aspx", b.Get("entdetails.aspx"), "btnSubmit1", "txtEntityName1", name, "txtEntityName2", "Two",
                "txtExternalID1", "X2");
            Assert.Null(b.Location);
            // The page reports code 1 and, as the search shows, the list still holds a single
            // entity of that name.
            Assert.Contains("The entity was not saved (code 1)", page);
            Assert.Single(Names(Search(b, name)));
        }

        [Fact]
        public void ANegativeMaximumFileSizeIsRefused()
        {
            string name = Db.Unique("Neg");
            var b = Admin();
            string page = b.Post("entdetails.aspx", b.Get("entdetails.aspx"), "btnSubmit1", "txtEntityName1", name, "txtEntityName2", "Two",
                "txtExternalID1", "X1", "txtMaxFileSize1", "-1");
            // The negative size is refused with a message, and nothing is saved.
            Assert.Null(b.Location);
            Assert.Contains("The largest file is a number, 0 or more.", page);
            Assert.Empty(Names(Search(b, name)));
        }

        [Fact]
        public void AUserWhoIsNoAdministratorIsSentToNoAccess()
        {
            string userName = Db.Unique("plain");
            Db.NewUser("User", userName, "Plain1234");
            var b = new Browser();
            b.SignIn(userName, "Plain1234");
            foreach (string page in new[] { "entities.aspx", "entdetails.aspx", "delete.aspx?id=1&name=X&type=3" })
            {
                b.Get(page);
                // Each page must redirect the user without the administrator role to
                // noaccess.aspx.
                Assert.EndsWith("noaccess.aspx", b.Location);
            }
        }
    }
}
