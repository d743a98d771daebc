using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DravaNo;
using Npgsql;
using NpgsqlTypes;
using Xunit;

namespace Tests.LordeRia
{
    /// <summary>The data tests share one database (started by test.sh) and run one at a time.</summary>
    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection { }

    static class Db
    {
        /// <summary>The connection string in the site's web.config.</summary>
        static readonly string connectionString = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "../../../../002_LordeRia/src/LordeRia/web.config")).Descendants("add")
            .First(e => (string)e.Attribute("name") == "LordeRia").Attribute("connectionString").Value;

        /// <summary>A connection opened by DBAccess.</summary>
        public static SqlConnection Open() { return new DBAccess().OpenDBConnection(new SqlConnection(connectionString)); }

        public static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 10); }

        public static DataTable Table(params string[] columns)
        {
            var dt = new DataTable();
            foreach (string c in columns)
                dt.Columns.Add(c.TrimEnd('#'), c.EndsWith("#") ? typeof(int) : typeof(string));
            return dt;
        }

        public static Entity NewEntity(SqlConnection conn, string name)
        {
            var e = new Entity { EntityName1 = name, EntityName2 = "Two", ExternalID = "X1", Description = "d " + name,
                ExpirationDays = 7, EncryptFiles = 1, MaxFileSize = 10.5m, MaxRequestSize = 20m, EncryptionKeySize = 256 };
            Assert.Equal(0, e.Add(conn, new DBAccess()));
            return e;
        }

        /// <summary>
        /// A user the tests can grant or sign in as; no procedure adds users, so it goes straight into
        /// the PostgreSQL database behind the stand-in (scripts/db-start.sh).
        /// </summary>
        public static int NewUser(string lastName, string userName = null, string password = null)
        {
            using (var pg = new NpgsqlConnection("Host=127.0.0.1;Port=5432;Username=postgres;Database=lorderia"))
            using (var cmd = new NpgsqlCommand("INSERT INTO users (lastname, firstname, username, password) " +
                "VALUES (@last, @first, @user, passwordhash(@user, @password)) RETURNING userid", pg))
            {
                pg.Open();
                cmd.Parameters.Add("last", NpgsqlDbType.Text).Value = lastName;
                cmd.Parameters.Add("first", NpgsqlDbType.Text).Value = "Ann";
                cmd.Parameters.Add("user", NpgsqlDbType.Text).Value = (object)userName ?? DBNull.Value;
                cmd.Parameters.Add("password", NpgsqlDbType.Text).Value = (object)password ?? DBNull.Value;
                return (int)cmd.ExecuteScalar();
            }
        }
    }
}
