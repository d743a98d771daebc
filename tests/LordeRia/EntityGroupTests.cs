/*
 * Calls EntityGroup directly against the database: each test opens a connection and passes it,
 * with a DBAccess, to every call. Most calls answer with an int code, and the tests expect 0 on
 * success and set codes for refused changes. Results are read back through GetData, the list
 * overloads and the counts. NewGroup is the usual first step: it adds a group by name and then
 * finds its id in the DataTable list. Collection("Database") stops these tests from running in
 * parallel with the other classes in that collection.
 */
using System;
using System.Data;
using System.Linq;
using DravaNo;
using Xunit;
using EntityGroup = global::LordeRia.EntityGroup;

namespace Tests.LordeRia
{
    [Collection("Database")]
    public class EntityGroupTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test has its own
        /// DBAccess.
        /// </summary>
        readonly DBAccess dba = new DBAccess();

        /// <summary>Adds a group and loads it, id included, from the group list.</summary>
        EntityGroup NewGroup(System.Data.SqlClient.SqlConnection conn)
        {
            string name = Db.Unique("Grp");
            Assert.Equal(0, new EntityGroup { EntityGroupName = name, Description = "first" }.Add(conn, dba));
            // Single throws unless exactly one row carries the name, so a duplicate add would fail
            // here.
            DataRow row = new EntityGroup().GetList(conn, dba, new DataTable(), 0, 0, "ASC").Rows.Cast<DataRow>()
                .Single(r => (string)r["strEntityGroupName"] == name);
            // Convert.ToInt32 takes the id whatever type the list column holds it in.
            var g = new EntityGroup { EntityGroupID = Convert.ToInt32(row["intEntityGroupID"]) };
            // GetData loads the other fields by id, and NewGroup returns only after it answers 0.
            Assert.Equal(0, g.GetData(conn, dba));
            return g;
        }

        [Fact]
        public void Add_GetData_and_Update()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                Assert.Equal("first", g.Description);
                g.Description = "second";
                Assert.Equal(0, g.Update(conn, dba));
                // A fresh object read by id shows the new description and the old name, so Update
                // wrote the row and not only the object.
                var read = new EntityGroup { EntityGroupID = g.EntityGroupID };
                read.GetData(conn, dba);
                Assert.Equal("second", read.Description);
                Assert.Equal(g.EntityGroupName, read.EntityGroupName);
            }
        }

        [Fact]
        public void A_taken_name_is_not_unique_and_is_not_added_twice()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                // The taken name counts as not unique, and a new name as unique.
                Assert.False(new EntityGroup { EntityGroupName = g.EntityGroupName }.IsEntityGroupNameUnique(conn, dba));
                Assert.True(new EntityGroup { EntityGroupName = Db.Unique("Grp") }.IsEntityGroupNameUnique(conn, dba));
                // Adding the taken name again answers 2001, and the string list still holds the
                // name only once.
                Assert.Equal(2001, new EntityGroup { EntityGroupName = g.EntityGroupName, Description = "" }.Add(conn, dba));
                Assert.Single(new EntityGroup().GetList(conn, dba), n => n == g.EntityGroupName);
            }
        }

        [Fact]
        public void A_group_with_live_entities_cannot_be_deleted_an_empty_one_can()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                // One entity stays live while the other is assigned and then deleted, to test
                // which assigned entities block a delete.
                var deleted = Db.NewEntity(conn, Db.Unique("Ent"));
                DataTable ents = Db.Table("intEntityID");
                ents.Rows.Add(e.EntityID.ToString());
                ents.Rows.Add(deleted.EntityID.ToString());
                g.AssignEntities(conn, dba, ents);
                // With a live entity assigned, the group cannot be deleted.
                Assert.False(g.CanDelete(conn, dba));
                Assert.Equal(0, deleted.Delete(conn, dba));
                // RemoveAt(1) drops the deleted entity's row, so only the live one is unassigned
                // and the deleted one stays in the group.
                ents.Rows.RemoveAt(1);
                Assert.Equal(0, g.UnassignEntities(conn, dba, ents));
                // CanDelete is now true even though the deleted entity is still assigned.
                Assert.True(g.CanDelete(conn, dba));
                Assert.Equal(0, g.Delete(conn, dba));
                // GetData on the removed group answers 1190 instead of 0.
                Assert.Equal(1190, new EntityGroup { EntityGroupID = g.EntityGroupID }.GetData(conn, dba));
                // The string list overload may return null, which is read here as an empty list.
                Assert.DoesNotContain(g.EntityGroupName, new EntityGroup().GetList(conn, dba) ?? new string[0]);
            }
        }

        [Fact]
        public void Refused_changes_leave_no_transaction_open_and_Delete_checks_in_its_own()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                var gone = NewGroup(conn);
                // gone is deleted at once, to give an id whose group no longer exists.
                Assert.Equal(0, new EntityGroup { EntityGroupID = gone.EntityGroupID, EntityGroupName = "x" }.Delete(conn, dba));
                DataTable ents = Db.Table("intEntityID");
                ents.Rows.Add(Db.NewEntity(conn, Db.Unique("Ent")).EntityID.ToString());
                Assert.Equal(0, g.AssignEntities(conn, dba, ents));
                // A GetData answering 0 on the same connection shows that the connection is still
                // usable after each refusal.
                Action usable = () => Assert.Equal(0, new EntityGroup { EntityGroupID = g.EntityGroupID }.GetData(conn, dba));
                // Each of these is refused: Update and Delete with no id, deleting g while it has
                // an entity, adding an address for a group with no id, and a blank address.
                Func<int>[] refused = {
                    () => new EntityGroup().Update(conn, dba),
                    () => new EntityGroup().Delete(conn, dba),
                    () => new EntityGroup { EntityGroupID = g.EntityGroupID, EntityGroupName = "x" }.Delete(conn, dba),
                    () => new EntityGroup().AddAndAssignEmailAddress(conn, dba, Db.Unique("g") + "@example.org"),
                    () => g.AddAndAssignEmailAddress(conn, dba, " "),
                };
                foreach (Func<int> change in refused)
                {
                    // Assert.Throws<Exception> passes only for that exact type, not for a subclass
                    // of it.
                    Assert.Throws<Exception>(() => change());
                    usable();
                }
                // On the deleted group, Update answers 2201 and Delete answers 2231 instead of
                // throwing.
                Assert.Equal(2201, new EntityGroup { EntityGroupID = gone.EntityGroupID, EntityGroupName = "x" }.Update(conn, dba));
                usable();
                Assert.Equal(2231, new EntityGroup { EntityGroupID = gone.EntityGroupID, EntityGroupName = "x" }.Delete(conn, dba));
                usable();
            }
        }

        [Fact]
        public void Lists_and_counts_of_groups()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                // The count has to match the length of both list overloads.
                int count = new EntityGroup().GetListCount(conn, dba);
                Assert.Equal(count, new EntityGroup().GetList(conn, dba).Length);
                Assert.Equal(count, new EntityGroup().GetList(conn, dba, new DataTable(), 0, 0, "ASC").Rows.Count);
                Assert.Contains(g.EntityGroupName, new EntityGroup().GetList(conn, dba));
            }
        }

        [Fact]
        public void Entities_are_assigned_listed_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                // Searching the unassigned entities by the new entity's first name finds only that
                // entity, listed with Two after its name.
                DataTable found = g.GetEntityList(conn, dba, new DataTable(), 0, 0, "ASC", e.EntityName1, " ", "Unassigned");
                Assert.Equal(e.EntityName1 + " Two", Assert.Single(found.Rows.Cast<DataRow>())["strEntityName"]);
                // The search result table itself is handed to AssignEntities and, later, to
                // UnassignEntities.
                Assert.Equal(0, g.AssignEntities(conn, dba, found));
                Assert.Equal(1, g.GetEntityListCount(conn, dba, "Assigned"));
                Assert.Equal(new[] { e.EntityName1 + " Two" }, g.GetEntityList(conn, dba, " ", "Assigned"));
                Assert.Equal(0, g.UnassignEntities(conn, dba, found));
                Assert.Equal(0, g.GetEntityListCount(conn, dba, "Assigned"));
            }
        }

        [Fact]
        public void Email_addresses_are_added_assigned_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                string address = Db.Unique("g") + "@example.org";
                Assert.Equal(0, g.AddAndAssignEmailAddress(conn, dba, address));
                // A second connection sees the address, so the add was committed and not left in
                // an open transaction.
                using (var other = Db.Open())
                    Assert.Equal(new[] { address }, new EntityGroup { EntityGroupID = g.EntityGroupID }.GetEmailAddresses(other, dba, " ", "Assigned"));
                Assert.Equal(1, g.GetEmailAddressesCount(conn, dba, "Assigned"));
                // The assigned table is used to unassign and then reassign the same address, so
                // the count goes 1, 0, 1.
                DataTable assigned = g.GetEmailAddresses(conn, dba, new DataTable(), 0, 0, "ASC", " ", "Assigned");
                Assert.Equal(0, g.UnassignEmailAddresses(conn, dba, assigned));
                Assert.Equal(0, g.GetEmailAddressesCount(conn, dba, "Assigned"));
                Assert.Equal(0, g.AssignEmailAddresses(conn, dba, assigned));
                Assert.Equal(1, g.GetEmailAddressesCount(conn, dba, "Assigned"));
            }
        }

        [Fact]
        public void User_access_is_assigned_listed_counted_and_unassigned()
        {
            using (var conn = Db.Open())
            {
                var g = NewGroup(conn);
                var e = Db.NewEntity(conn, Db.Unique("Ent"));
                string last = Db.Unique("Usr");
                int user = Db.NewUser(last);
                DataTable access = Db.Table("intEntityGroupID#", "intEntityID#", "intUserGroupID#", "intUserID#",
                    "bitFtpPostAccess#", "bitFtpGetAccess#", "bitHttpPostAccess#");
                // The one access row names the group, the entity, no user group and the user, with
                // flags 1, 0 and 1.
                access.Rows.Add(g.EntityGroupID, e.EntityID, DBNull.Value, user, 1, 0, 1);
                Assert.Equal(0, g.AssignUUGAccess(conn, dba, access));
                Assert.Equal(1, g.GetUserAndUserGroupListCount(conn, dba, "Assigned"));
                Assert.Equal(0, e.GetUserAndUserGroupListCount(conn, dba, "Assigned"));  // the group's access, not the entity's own
                // The one user appears twice in the string list, as two entries built from the
                // last name that differ only by a trailing space.
                Assert.Equal(new[] { last + ", Ann", last + ", Ann " }, g.GetUserAndUserGroupList(conn, dba, last, " ", "Assigned"));
                DataTable listed = g.GetUserAndUserGroupList(conn, dba, new DataTable(), last, " ", 0, 0, "ASC", "Assigned");
                // The DataTable overload lists the user once, with the id held as a string.
                Assert.Equal(user.ToString(), Assert.Single(listed.Rows.Cast<DataRow>())["intUserID"]);
                DataTable ents = Db.Table("intEntityID#");
                ents.Rows.Add(e.EntityID);
                Assert.Equal(0, g.Update(conn, dba));  // leaves a committed transaction for the access rows' delete
                // Taking the entity out of the group also drops the group's access row for it, so
                // the count falls to 0.
                Assert.Equal(0, g.UnassignEntities(conn, dba, ents));
                Assert.Equal(0, g.GetUserAndUserGroupListCount(conn, dba, "Assigned"));
            }
        }
    }
}
