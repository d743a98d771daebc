/*
 * Checks the DBAccess scalar readers for a date, a string and a byte array, with and without a
 * transaction.
 */
using System;
using System.Data.SqlClient;
using DravaNo;
using Xunit;

namespace Tests.LordeRia
{
    [Collection("Database")]
    public class DBAccessTests
    {
        [Fact]
        public void Scalars_are_read_with_and_without_a_transaction()
        {
            var dba = new DBAccess();
            using (var conn = Db.Open())
            {
                // Only the dates are compared, because the server timestamp and DateTime.Now
                // differ in their time part.
                Assert.Equal(DateTime.Now.Date, dba.GetScalarDateTime(conn, "SELECT localtimestamp").Date);
                SqlTransaction tx = conn.BeginTransaction();
                Assert.Equal("x", dba.GetScalarString(conn, tx, "SELECT 'x'"));
                Assert.Equal(new byte[] { 1, 2 }, dba.GetScalarByte(conn, tx, "SELECT '\\x0102'::bytea"));
                tx.Commit();
                // A NULL result comes back as an empty string, not null.
                Assert.Equal("", dba.GetScalarString(conn, tx, "SELECT NULL"));
            }
        }
    }
}
