/*
 * Drives the entity group pages of the running site through a Browser signed in as admin. Each
 * step reads a page with Get and posts that page's own form back with Post, so the HTML one step
 * returns becomes the form of the next. Redirects are not followed, so Location tells where a
 * submit sent the browser, and it stays null when the page was shown again. Sql reads the database
 * directly to confirm each change, and also inserts rows that would take many page steps to make.
 * AddGroup and CheckBoxFor are the shared steps the tests chain.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>
    /// The entity group jobs through the running site (entitygroups, entgroupdetails, manageeg,
    /// manageemail, managessg), each change read back from the page and from the database.
    /// </summary>
    [Collection("Database")]
    public class EntityGroupPagesTests
    {
        /// <summary>The first column of the first row of a query on the database behind the stand-in.</summary>
        static object Sql(string sql, params object[] values)
        {
            // Each call opens and disposes its own connection, so no query shares a connection or
            // transaction with another.
            using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Username=postgres;Database=lorderia"))
            using (var cmd = new NpgsqlCommand(sql, pg))
            {
                pg.Open();
                // Values bind in order to @p0, @p1 and so on, so the SQL must name its
                // placeholders that way.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("p" + i, values[i]);
                // ExecuteScalar gives null when the query returns no row, which a caller's (int)
                // cast turns into a NullReferenceException.
                return cmd.ExecuteScalar();
            }
        }

        static Browser Admin()
        {
            var b = new Browser();
            // The browser's cookie container keeps the sign-in session, so every later request
            // from it is made as admin.
            b.SignIn("admin", Browser.AdminPassword);
            return b;
        }

        /// <summary>Adds a group through entgroupdetails.aspx; returns its id.</summary>
        static int AddGroup(Browser b, string name)
        {
            // The form of entgroupdetails.aspx with no id is posted, which adds a group rather
            // than editing one.
            b.Post("entgroupdetails.aspx", b.Get("entgroupdetails.aspx"), "btnSubmit1", "txtEntityGroupName1", name, "txtDescription1", "about " + name);
            // A save redirects to the list; if the name is refused, Location is null and the test
            // fails here rather than at the query below.
            Assert.EndsWith("entitygroups.aspx", b.Location);
            // The id comes from the table because the page does not show it; the (int) unboxing
            // needs the column to come back as a 32-bit integer.
            return (int)Sql("SELECT entitygroupid FROM entitygroup WHERE entitygroupname = @p0", name);
        }

        /// <summary>The name of the check box in the grid row that shows text.</summary>
        static string CheckBoxFor(string html, string text)
        {
            // Lazily matches from a control name ending in $cbxSelect1 to the first following
            // occurrence of text, and the (?!</tr>) step stops it at the end of the row. The box
            // found is therefore in the same grid row as text: for rows [box1 … Alpha][box2 …
            // Beta], text Beta skips box1, because getting from box1 to Beta would cross </tr>.
            Match m = Regex.Match(html, "name=\"([^\"]*\\$cbxSelect1)\"(?:(?!</tr>)[\\s\\S])*?" + Regex.Escape(text));
            Assert.True(m.Success, text + " has no row");
            return m.Groups[1].Value;
        }

        [Fact]
        public void GroupsAreAddedListedSearchedAndRenamed()
        {
            var b = Admin();
            // Pressing Add on the list must redirect to the blank details page.
            b.Post("entitygroups.aspx", b.Get("entitygroups.aspx"), "btnAdd1");
            Assert.EndsWith("entgroupdetails.aspx", b.Location);
            string name1 = Db.Unique("EG"), name2 = Db.Unique("EG");
            int id1 = AddGroup(b, name1), id2 = AddGroup(b, name2);
            string list = b.Post("entitygroups.aspx", b.Get("entitygroups.aspx"), "btnSearch1", "txtEntityGroupName1", name1);
            Assert.Contains(name1, list);
            Assert.DoesNotContain(name2, list);
            Assert.Contains("manageeg.aspx?id=" + id1, list);
            // The delete link carries the name unencoded, next to the id and type=2, with each &
            // written as &amp; in the HTML.
            Assert.Contains("delete.aspx?id=" + id1 + "&amp;name=" + name1 + "&amp;type=2", list);
            // A search for name1 plus one more letter matches nothing and shows the empty-list
            // message; it posts the form of the earlier result page, not a fresh one.
            Assert.Contains("No entity group's name begins with", b.Post("entitygroups.aspx", list, "btnSearch1", "txtEntityGroupName1", name1 + "x"));

            string details = b.Get("entgroupdetails.aspx?id=" + id2);
            // The edit page fills the name input with the stored name.
            Assert.Contains("value=\"" + name2 + "\"", details);
            Assert.Contains("Description:", details);
            // Only the name is set; the other inputs of details go back with the values the page
            // showed.
            b.Post("entgroupdetails.aspx?id=" + id2, details, "btnSubmit1", "txtEntityGroupName1", name2 + "R");
            Assert.EndsWith("entitygroups.aspx", b.Location);
            // The rename is read back by the same id, so the existing row was updated.
            Assert.Equal(name2 + "R", Sql("SELECT entitygroupname FROM entitygroup WHERE entitygroupid = @p0", id2));
            // Searching for the old name still finds the renamed group, since name2 is a prefix of
            // name2R.
            Assert.Contains(name2 + "R", b.Post("entitygroups.aspx", b.Get("entitygroups.aspx"), "btnSearch1", "txtEntityGroupName1", name2));
        }

        [Fact]
        public void TheGroupsArePagedByTenAndAHeaderReversesTheirOrder()
        {
            var b = Admin();
            string prefix = Db.Unique("PG");
            // Eleven groups, prefix00 to prefix10, are inserted straight into the table: one more
            // than the ten rows the test expects on a page.
            for (int i = 0; i < 11; i++)
                Sql("INSERT INTO entitygroup (entitygroupname) VALUES (@p0)", prefix + i.ToString("00"));
            string page = b.Post("entitygroups.aspx", b.Get("entitygroups.aspx"), "btnSearch1", "txtEntityGroupName1", prefix);
            // The first page shows ten of them and, being the first, has no previous link.
            Assert.Equal(10, Regex.Matches(page, "<td>" + prefix).Count);
            Assert.DoesNotContain("lnkPrevious", page);
            // Clicking a link button is a postback that names it in __EVENTTARGET; button is null,
            // so no submit input is posted.
            page = b.Post("entitygroups.aspx", page, null, "__EVENTTARGET", "ctl00$ContentPlaceHolder1$lnkNext");
            // The regex's two dots take the two digits after prefix, and Assert.Single requires
            // the second page to hold exactly one group, prefix10.
            Assert.Equal(prefix + "10", Assert.Single(Regex.Matches(page, "<td>(" + prefix + "..)<").Cast<Match>()).Groups[1].Value);
            Assert.DoesNotContain("lnkNext", page);
            // A header click is a postback to the grid with a Sort$ argument naming the column.
            page = b.Post("entitygroups.aspx", page, null, "__EVENTTARGET", "ctl00$ContentPlaceHolder1$gvEntityGroups1", "__EVENTARGUMENT", "Sort$strEntityGroupName");
            // After the sort, prefix10 must come before prefix09 in the page, the reverse of the
            // search order.
            Assert.Matches("<td>" + prefix + "10<(.|\\n)*<td>" + prefix + "09<", page);
        }

        [Fact]
        public void AUserWhoIsNoAdministratorIsSentToNoAccess()
        {
            string userName = Db.Unique("plain");
            Db.NewUser("User", userName, "Plain1234");
            var b = new Browser();
            b.SignIn(userName, "Plain1234");
            foreach (string page in new[] { "entitygroups.aspx", "entgroupdetails.aspx", "manageeg.aspx?id=1", "manageemail.aspx?id=1", "managessg.aspx?id=1" })
            {
                b.Get(page);
                // Location is overwritten by every request, so it is checked after each Get.
                Assert.EndsWith("noaccess.aspx", b.Location);
            }
        }

        [Fact]
        public void AGroupNameThatAnotherGroupHasIsRefused()
        {
            var b = Admin();
            string name = Db.Unique("EG");
            AddGroup(b, name);
            // The same name in capitals must be refused, so the name check ignores case.
            string shown = b.Post("entgroupdetails.aspx", b.Get("entgroupdetails.aspx"), "btnSubmit1", "txtEntityGroupName1", name.ToUpper());
            Assert.Contains("Another entity group has this name.", shown);
            // A null Location means there was no redirect: the details page was shown again with
            // the message.
            Assert.Null(b.Location);
            // PostgreSQL returns count(*) as bigint, hence 1L; lower() on both sides counts either
            // spelling.
            Assert.Equal(1L, Sql("SELECT count(*) FROM entitygroup WHERE lower(entitygroupname) = lower(@p0)", name));
        }
        [Fact]
        public void TwoEntitiesAreAssignedToAGroupAndOneRemoved()
        {
            var b = Admin();
            int id = AddGroup(b, Db.Unique("EG"));
            string prefix = Db.Unique("Ent");
            using (var conn = Db.Open()) { Db.NewEntity(conn, prefix + "A"); Db.NewEntity(conn, prefix + "B"); }
            string url = "manageeg.aspx?id=" + id;
            string page = b.Get(url);
            Assert.Contains("has no entities yet", page);
            // Add switches the page to entities that can be added, then a search for prefix
            // narrows them to the two new ones; each post uses the page that the one before
            // returned.
            page = b.Post(url, b.Post(url, page, "btnAdd1"), "btnSearch1", "txtEntName1", prefix);
            // Posting a full control name as a field sets that control exactly, and "on" checks
            // the box.
            page = b.Post(url, page, "btnSubmit1", CheckBoxFor(page, prefix + "A"), "on", CheckBoxFor(page, prefix + "B"), "on");
            Assert.Contains("have been added to the group", page);
            Assert.Contains(prefix + "A Two", page);
            Assert.Contains(prefix + "B Two", page);
            Assert.Equal(2L, Sql("SELECT count(*) FROM entityentitygroup WHERE entitygroupid = @p0", id));
            // Submitting from the assigned list with only A checked removes A; Post carries no
            // check box over from the page, so B stays unchecked.
            page = b.Post(url, page, "btnSubmit1", CheckBoxFor(page, prefix + "A"), "on");
            Assert.Contains("have been removed from the group", page);
            Assert.DoesNotContain(prefix + "A Two", page);
            Assert.Contains(prefix + "B Two", page);
            // ExecuteScalar reads only the first row; with A removed, B's row is the only one
            // left.
            Assert.Equal(prefix + "B", Sql("SELECT entityname1 FROM entityentitygroup JOIN entity USING (entityid) WHERE entitygroupid = @p0", id));
        }

        [Fact]
        public void SubmittingWithNothingCheckedIsRefused()
        {
            var b = Admin();
            int id = AddGroup(b, Db.Unique("EG"));
            using (var conn = Db.Open()) Db.NewEntity(conn, Db.Unique("Ent"));
            string url = "manageeg.aspx?id=" + id;
            string page = b.Post(url, b.Get(url), "btnAdd1");
            // Post leaves out every check box it is not told to set, so this submit has none
            // checked.
            Assert.Contains("Check at least one entity.", b.Post(url, page, "btnSubmit1"));
            Assert.Equal(0L, Sql("SELECT count(*) FROM entityentitygroup WHERE entitygroupid = @p0", id));
        }
        [Theory]
        [InlineData("entity")]
        [InlineData("entitygroup")]
        public void ANewAddressIsAddedToAnEntityOrAGroupAndRemoved(string from)
        {
            var b = Admin();
            int id;
            if (from == "entity")
                using (var conn = Db.Open()) id = Db.NewEntity(conn, Db.Unique("Ent")).EntityID;
            else
                id = AddGroup(b, Db.Unique("EG"));
            // Counts links between the owner and the address in entityemail or entitygroupemail,
            // as from chooses; before the address exists the subquery finds no row and the count
            // is 0.
            string assigned = "SELECT count(*) FROM " + (from == "entity" ? "entityemail WHERE entityid" : "entitygroupemail WHERE entitygroupid")
                + " = @p0 AND emailaddressid = (SELECT emailaddressid FROM emailaddress WHERE emailaddress = @p1)";
            string address = Db.Unique("mail") + "@example.org", url = "manageemail.aspx?id=" + id + "&from=" + from;
            string page = b.Post(url, b.Post(url, b.Get(url), "btnAdd1"), "btnSearch1", "txtEmailAddress1", address);
            Assert.Matches("[Cc]hoose Add Checked", page);
            // Submitting with nothing checked adds the searched address and links it to the owner.
            page = b.Post(url, page, "btnSubmit1");
            Assert.Contains("have been added to", page);
            Assert.Contains(address, page);
            Assert.Equal(1L, Sql(assigned, id, address));
            // The address now stands in the assigned list, and submitting with its box checked
            // unlinks it.
            page = b.Post(url, page, "btnSubmit1", CheckBoxFor(page, address), "on");
            Assert.Contains("have been removed from", page);
            Assert.DoesNotContain(address, page);
            Assert.Equal(0L, Sql(assigned, id, address));
        }

        [Fact]
        public void AnInvalidNewAddressIsRefused()
        {
            var b = Admin();
            string url = "manageemail.aspx?id=" + AddGroup(b, Db.Unique("EG")) + "&from=entitygroup", address = Db.Unique("no address ");
            // The address is submitted straight from the add form, without a search.
            string shown = b.Post(url, b.Post(url, b.Get(url), "btnAdd1"), "btnSubmit1", "txtEmailAddress1", address);
            Assert.Contains("Enter a valid e-mail address", shown);
            // A refused address leaves no emailaddress row.
            Assert.Equal(0L, Sql("SELECT count(*) FROM emailaddress WHERE emailaddress = @p0", address));
        }
        [Theory]
        [InlineData("entitygroup")]
        [InlineData("entity")]
        public void AUserGroupIsGivenAccessAndHasItTakenAway(string from)
        {
            var b = Admin();
            int entityId, id;
            using (var conn = Db.Open()) entityId = Db.NewEntity(conn, Db.Unique("Ent")).EntityID;
            if (from == "entity")
                id = entityId;
            else
                Sql("INSERT INTO entityentitygroup VALUES (@p0, @p1)", id = AddGroup(b, Db.Unique("EG")), entityId);
            string userGroup = Db.Unique("UG");
            // RETURNING hands the new id back through ExecuteScalar.
            int userGroupId = (int)Sql("INSERT INTO usergroup (usergroupname) VALUES (@p0) RETURNING usergroupid", userGroup);
            // Access given on the entity is a row without an entity group, and access through a
            // group keeps the group id; in both cases entityid is the one entity.
            string access = "SELECT count(*) FROM entityusergroupaccess WHERE usergroupid = @p0 AND entityid = @p1 AND entitygroupid IS "
                + (from == "entity" ? "NULL" : "NOT NULL");
            string url = "managessg.aspx?id=" + id + "&from=" + from;
            string page = b.Post(url, b.Post(url, b.Get(url), "btnAdd1"), "btnSearch1", "txtUUGName1", userGroup);
            page = b.Post(url, page, "btnSubmit1", CheckBoxFor(page, userGroup), "on");
            Assert.Contains("may now reach the files of", page);
            Assert.Contains(userGroup, page);
            Assert.Equal(1L, Sql(access, userGroupId, entityId));
            // The same steps on the returned page, where the user group now stands among those
            // with access, take the access away.
            page = b.Post(url, page, "btnSubmit1", CheckBoxFor(page, userGroup), "on");
            Assert.Contains("may no longer reach the files of", page);
            Assert.DoesNotContain(userGroup, page);
            Assert.Equal(0L, Sql(access, userGroupId, entityId));
        }
    }
}
