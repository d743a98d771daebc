/*
 * Exercises the Entity class directly against the database. Each test opens its own connection
 * through Db and creates fresh, uniquely named entities so its rows cannot be confused with
 * others. Every data method takes the open connection plus the class's DBAccess, and a return of 0
 * means success while 1 means refusal. Read-backs go through a new Entity holding only the id, so
 * what is asserted comes from the stored row. The Database collection makes xUnit run these tests
 * one at a time with the other classes in that collection.
 */
using System;
using System.Data;
using System.Linq;
using DravaNo;
using Xunit;

namespace Tests.LordeRia
{
    [Collection("Database")]
    public class EntityTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test method, so each test gets its own
        /// DBAccess, which it passes into every Entity call.
        /// </summary>
        readonly DBAccess dba = new DBAccess();

        [Fact]
        public void Add_then_GetData_reads_the_row_back()
        {
            using (var conn = Db.Open())
            {
                var added = Db.NewEntity(conn, Db.Unique("Ent"));
                // A fresh Entity carrying only the id makes GetData fill every other field from
                // the row, so the checks below cannot pass on values that added already held.
                var e = new Entity { EntityID = added.EntityID };
                Assert.Equal(0, e.GetData(conn, dba));
                Assert.Equal(added.EntityName1, e.EntityName1);
                // 10.5, 256 and the entry date are not set by this test; they come from
                // Db.NewEntity or the row's defaults.
                Assert.Equal(10.5m, e.MaxFileSize);
                Assert.Equal(256, e.EncryptionKeySize);
                // Only the date part is compared, so the time of day the row was entered does not
                // matter.
                Assert.Equal(DateTime.Now.Date, e.DateEntered.Date);
            }
        }

        [Fact]
        public void Update_and_Delete_change_the_row()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                e.Description = "changed";
                e.MaxRequestSize = 99.25m;
                Assert.Equal(0, e.Update(conn, dba));
                // The row is still read back after Delete, with IsDeleted equal to 1 and the
                // updated fields intact, so Delete marks the row rather than removing it.
                Assert.Equal(0, e.Delete(conn, dba));
                var read = new Entity { EntityID = e.EntityID };
                read.GetData(conn, dba);
                Assert.Equal("changed", read.Description);
                Assert.Equal(99.25m, read.MaxRequestSize);
                Assert.Equal(1, read.IsDeleted);
            }
        }

        [Fact]
        public void Missing_or_duplicate_entity_is_refused()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                // The twin copies both names of an existing entity, and Add returning 1 shows that
                // a duplicate name pair is refused.
                var twin = new Entity { EntityName1 = e.EntityName1, EntityName2 = e.EntityName2, Description = "", ExternalID = "" };
                Assert.Equal(1, twin.Add(conn, dba));
                // int.MaxValue serves as an id that no row holds: Update and Delete return 1,
                // while GetData throws InvalidOperationException instead of returning a code.
                var missing = new Entity { EntityID = int.MaxValue, EntityName1 = "n", EntityName2 = "", ExternalID = "", Description = "" };
                Assert.Equal(1, missing.Update(conn, dba));
                Assert.Equal(1, missing.Delete(conn, dba));
                Assert.Throws<InvalidOperationException>(() => missing.GetData(conn, dba));
            }
        }

        [Fact]
        public void Lists_page_and_count_the_live_entities()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                Db.NewEntity(conn, Db.Unique("Ent"));
                var list = new Entity();
                // The count is taken first, and both lists below must hold exactly that many
                // entries, so the second entity added above is counted too.
                int count = list.GetListCount(conn, dba);
                Assert.Contains(e.Description, list.GetList(conn, dba));
                // The string array can run past the live entries with nulls, so only the part
                // before the first null is counted against GetListCount.
                Assert.Equal(count, list.GetList(conn, dba).TakeWhile(s => s != null).Count());
                // This page equals the second row of the full list fetched with 0, 0, so 1, 1
                // picks one row after skipping one, and 0, 0 returns every row.
                DataTable page = list.GetList(conn, dba, Db.Table("EntityID#", "EntityName", "Description"), true, 1, 1, "DESC");
                Assert.Single(page.Rows);
                DataTable all = list.GetList(conn, dba, Db.Table("EntityID#", "EntityName", "Description"), true, 0, 0, "DESC");
                Assert.Equal(count, all.Rows.Count);
                Assert.Equal(all.Rows[1]["EntityName"], page.Rows[0]["EntityName"]);
                // The listed name is EntityName1 followed by " Two", so the EntityName column is
                // built from the entity's name parts rather than EntityName1 alone.
                Assert.Contains(all.Rows.Cast<DataRow>(), r => (string)r["EntityName"] == e.EntityName1 + " Two");
            }
        }

        [Fact]
        public void Email_addresses_are_assigned_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                string address = Db.Unique("a") + "@example.org";
                // AddAndAssignEmailAddress both creates the address and links it, so the Assigned
                // list filtered by that address holds just this one.
                Assert.Equal(0, e.AddAndAssignEmailAddress(conn, dba, address));
                Assert.Equal(new[] { address }, e.GetEmailAddresses(conn, dba, address, "Assigned").TakeWhile(s => s != null));
                // The same table is passed to unassign and then to reassign, so the Assigned count
                // goes from 1 to 0 and the address then returns to the list.
                DataTable assigned = e.GetEmailAddresses(conn, dba, Db.Table("EmailAddressID#", "EmailAddress"), 0, 10, "ASC", "", "Assigned");
                Assert.Equal(1, e.GetEmailAddressesCount(conn, dba, "Assigned"));
                Assert.Equal(0, e.UnassignEmailAddresses(conn, dba, assigned));
                Assert.Equal(0, e.GetEmailAddressesCount(conn, dba, "Assigned"));
                Assert.Equal(0, e.AssignEmailAddresses(conn, dba, assigned));
                Assert.Equal(address, e.GetEmailAddresses(conn, dba, Db.Table("EmailAddressID#", "EmailAddress"), 0, 10, "ASC", "", "Assigned").Rows[0]["EmailAddress"]);
            }
        }

        [Fact]
        public void Entity_groups_are_assigned_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                string name = Db.Unique("Grp");
                new global::LordeRia.EntityGroup { EntityGroupName = name, Description = "g" }.Add(conn, dba);
                // With an empty last argument, the name filter finds the new group even though it
                // is not yet assigned.
                Assert.Equal(new[] { name }, e.GetEntityGroupList(conn, dba, name, "").TakeWhile(s => s != null));
                // Asking for Unassigned groups that match the unique name yields just the one
                // group, and that table then drives both assign and unassign.
                DataTable groups = e.GetEntityGroupList(conn, dba, Db.Table("EntityGroupID#", "EntityGroupName"), 0, 10, "ASC", name, "Unassigned");
                Assert.Single(groups.Rows);
                Assert.Equal(0, e.AssignToEntityGroups(conn, dba, groups));
                Assert.Equal(1, e.GetEntityGroupListCount(conn, dba, "Assigned"));
                Assert.Equal(0, e.UnassignFromEntityGroups(conn, dba, groups));
                Assert.Equal(0, e.GetEntityGroupListCount(conn, dba, "Assigned"));
            }
        }

        [Fact]
        public void User_access_is_assigned_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                string last = Db.Unique("Usr");
                // Given only a last name, Db.NewUser makes a user whose listed Name reads as that
                // name followed by ", Ann", as the checks below expect.
                Db.NewUser(last);
                // Filtering on the unique last name and Unassigned puts the new user in the first
                // row, and the same table is then passed to AssignUUGAccess and UnassignUUGAccess.
                DataTable users = e.GetUserAndUserGroupList(conn, dba, Db.Table("UserGroupID#", "UserID#", "Name"), last, "", 0, 10, "ASC", "Unassigned");
                Assert.Equal(last + ", Ann", users.Rows[0]["Name"]);
                Assert.Equal(0, e.AssignUUGAccess(conn, dba, users));
                Assert.Equal(1, e.GetUserAndUserGroupListCount(conn, dba, "Assigned"));
                Assert.Equal(last + ", Ann", e.GetUserAndUserGroupList(conn, dba, last, "", "Assigned")[0]);
                Assert.Equal(0, e.UnassignUUGAccess(conn, dba, users));
                Assert.Equal(0, e.GetUserAndUserGroupListCount(conn, dba, "Assigned"));
            }
        }
    }
}
