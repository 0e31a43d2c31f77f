/*
 * Creates a PostgreSQL database for the test collection, puts a TdsServer in front of it and
 * points the library at that server through a SQL Server connection string. Dispose undoes it in
 * reverse: server stopped, pools cleared, database dropped. DatabaseCollection shares one instance
 * across every class marked [Collection("Database")], whose tests xUnit runs one at a time.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Npgsql;
using Selnotec.PMethod.Sql;
using SqlServerStandIn;
using Xunit;

namespace Selnotec.SalePromotion.Tests
{
    /// <summary>
    /// A fresh PostgreSQL database with db/schema.sql loaded, the SQL Server stand-in in front of
    /// it on a free port, and the library pointed at the stand-in.
    /// </summary>
    public class Database : IDisposable
    {
        private readonly string admin;
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so the name needs no quoting in
        /// CREATE and DROP DATABASE.
        /// </summary>
        private readonly string name = "sp_test_" + Guid.NewGuid().ToString("N");
        private readonly TdsServer server;
        public readonly string Pg;

        public Database()
        {
            admin = Environment.GetEnvironmentVariable("SALEPROMOTION_PG")
                ?? "Host=127.0.0.1;Username=salepromotion;Password=salepromotion;Database=postgres";
            Run(admin, "CREATE DATABASE " + name);
            string pg = Pg = new NpgsqlConnectionStringBuilder(admin) { Database = name }.ConnectionString;
            string dir = AppContext.BaseDirectory;
            // Walks up from the output directory to the first folder holding db/schema.sql; if
            // none exists, GetDirectoryName eventually returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "db", "schema.sql")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Run(pg, File.ReadAllText(Path.Combine(dir, "db", "schema.sql")));
            server = new TdsServer(0, pg);
            server.Start();
            string conn = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=" + name + ";User ID=sa;Password=sa;Encrypt=false";
            Config.setDBString(conn);
            Environment.SetEnvironmentVariable(SqlConn.Setting, conn);
        }

        public static void Run(string connString, string sql)
        {
            using (NpgsqlConnection c = new NpgsqlConnection(connString))
            {
                c.Open();
                new NpgsqlCommand(sql, c).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            // Pooled connections to the test database would block the DROP; FORCE ends any still
            // open.
            SqlConnection.ClearAllPools();
            NpgsqlConnection.ClearAllPools();
            Run(admin, "DROP DATABASE IF EXISTS " + name + " WITH (FORCE)");
        }
    }

    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<Database>
    {
    }
}
