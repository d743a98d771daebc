/*
 * Tests Customer and FileAccessNTS against the shared database, running one test at a time through
 * the "Database" collection. The customer test first builds an HttpContext with an in-process
 * session and makes it HttpContext.Current, because Add stores the new customer's id in that
 * session. The finally block clears the current context so that later tests do not see it.
 */
using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using DravaNo;
using Xunit;

namespace Tests.LordeRia
{
    [Collection("Database")]
    public class CustomerTests
    {
        readonly DBAccess dba = new DBAccess();

        [Fact]
        public void Add_stores_the_customer_and_its_interaction_and_takes_the_address()
        {
            var ctx = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            // The session container has to be attached before Add runs, or the currentCustomerID
            // check below has no session to read.
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = ctx;
            try
            {
                using (var conn = Db.Open())
                {
                    var c = new Customer { FirstName = "Ann", LastName = "Lee", CompanyName = "Acme", City = "Oslo",
                        BusinessEmail = Db.Unique("c") + "@example.org", CustomClientSelectField3 = 3 };
                    // The check returns 0 while the address is unused and 1 once Add has stored
                    // it, as the later call shows.
                    Assert.Equal(0, c.IsEmailAddressUnique(conn, dba));
                    Assert.Equal(0, c.Add(conn, dba));
                    // Add fills in both the organization id and the individual id.
                    Assert.True(c.OrganizationID > 0 && c.IndividualID > 0);
                    Assert.True((int)ctx.Session["currentCustomerID"] > 0);
                    Assert.Equal("Oslo", c.City);
                    Assert.Equal(3, c.CustomClientSelectField3);
                    Assert.Equal(1, c.IsEmailAddressUnique(conn, dba));
                    // An interaction note of 5000 characters is still stored, with result 0.
                    Assert.Equal(0, c.AddInteraction(conn, dba, "Called", new string('n', 5000)));
                }
            }
            finally { HttpContext.Current = null; }
        }

        [Fact]
        public void FileAccess_Add_logs_the_access()
        {
            using (var conn = Db.Open())
            {
                var a = new FileAccessNTS { FileAccessDate = new DateTime(2024, 5, 6, 7, 8, 9), FilesXEntitiesID = 12, UserID = 3,
                    AccessType = (int)Enums.AccessType.Download };
                // Add assigns FileAccessID and leaves the fields that were set unchanged.
                Assert.Equal(0, a.Add(conn, dba));
                Assert.True(a.FileAccessID > 0);
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), a.FileAccessDate);
                Assert.Equal(12, a.FilesXEntitiesID);
            }
        }
    }
}
