// Stand-in for Microsoft SQL Server, which cannot run on these machines: a console program that
// answers the part of the TDS protocol that System.Data.SqlClient uses for Selnotec.SalePromotion
// and hands every statement to PostgreSQL.
//   usage: SqlServerStandIn PORT [POSTGRESQL-CONNECTION-STRING]
using System;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        /// <summary>
        /// The setting that holds the PostgreSQL connection string when no argument gives one.
        /// </summary>
        public const string Setting = "SQLSERVER_STANDIN_PG";
        public const string DefaultPg = "Host=127.0.0.1;Username=salepromotion;Password=salepromotion;Database=salepromotion";

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: SqlServerStandIn PORT [POSTGRESQL-CONNECTION-STRING]");
                return 2;
            }
            string pg = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable(Setting) ?? DefaultPg;
            TdsServer server = new TdsServer(port, pg);
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
