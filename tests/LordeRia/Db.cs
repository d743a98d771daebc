using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DravaNo;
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

        /// <summary>A user the access tests can grant; there is no procedure that adds users.</summary>
        public static int NewUser(SqlConnection conn, string lastName)
        {
            return int.Parse(new DBAccess().GetScalarString(conn,
                "INSERT INTO users (lastname, firstname) VALUES ('" + lastName + "', 'Ann') RETURNING userid"));
        }
    }
}
