/*
 * Checks LordeRia.UserGroup against a real database. Each test opens a connection through Db, adds
 * a group under a unique name and asserts the numeric codes its methods return, with 0 as success.
 * One test expects a name differing only in case to count as taken; the other expects deletion to
 * be refused while users are assigned and allowed once they are unassigned.
 */
using System.Data;
using DravaNo;
using Xunit;
using UserGroup = global::LordeRia.UserGroup;

namespace Tests.LordeRia
{
    /// <summary>The rules of LordeRia.UserGroup that the user-group pages rest on.</summary>
    [Collection("Database")]
    public class UserGroupTests
    {
        readonly DBAccess dba = new DBAccess();

        [Fact]
        public void A_taken_name_is_not_unique_and_is_not_added_twice()
        {
            using (var conn = Db.Open())
            {
                var g = new UserGroup { UserGroupName = Db.Unique("UG"), Description = "" };
                Assert.Equal(0, g.Add(conn, dba));
                // Upper-casing the name makes the test expect the uniqueness check and Add to
                // ignore case.
                var again = new UserGroup { UserGroupName = g.UserGroupName.ToUpper(), Description = "" };
                Assert.False(again.IsUserGroupNameUnique(conn, dba));
                Assert.Equal(2001, again.Add(conn, dba));
                // Counting by the original name confirms that the refused add left a single row.
                Assert.Equal(1, new UserGroup { UserGroupName = g.UserGroupName }.GetListCount(conn, dba));
            }
        }

        [Fact]
        public void A_group_with_users_cannot_be_deleted_an_empty_one_can()
        {
            using (var conn = Db.Open())
            {
                var g = new UserGroup { UserGroupName = Db.Unique("UG"), Description = "" };
                g.Add(conn, dba);
                // The table handed to AssignUsers has one column, "intUserID#", with one row per
                // user id.
                DataTable users = Db.Table("intUserID#");
                users.Rows.Add(Db.NewUser(Db.Unique("Member")));
                Assert.Equal(0, g.AssignUsers(conn, dba, users));
                Assert.False(g.CanDelete(conn, dba));
                Assert.Equal(2130, g.Delete(conn, dba));
                Assert.Equal(0, g.UnassignUsers(conn, dba, users));
                Assert.Equal(0, g.Delete(conn, dba));
                // GetData by the old id must return 1190 rather than 0 once the group is deleted.
                Assert.Equal(1190, new UserGroup { UserGroupID = g.UserGroupID }.GetData(conn, dba));
            }
        }
    }
}
