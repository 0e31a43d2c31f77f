// Stand-in for the maker's helper library (Selnotec.PMethod.Sql.SqlConn): the members that
// Selnotec.SalePromotion calls, working through System.Data.SqlClient.
using System;
using System.Data;
using System.Data.SqlClient;

namespace Selnotec.PMethod.Sql
{
    /// <summary>
    /// Runs one statement on its own connection.
    /// </summary>
    public class SqlConn
    {
        /// <summary>
        /// The setting that holds the default connection string.
        /// </summary>
        public const string Setting = "SELNOTEC_CONNECTION_STRING";
        private string ConnString;

        public SqlConn()
        {
            ConnString = getStringConnention();
        }
        public SqlConn(string ConnString)
        {
            this.ConnString = ConnString;
        }
        /// <summary>
        /// The default connection string, read from the setting; "" when it is unset.
        /// </summary>
        public string getStringConnention()
        {
            return Environment.GetEnvironmentVariable(Setting) ?? "";
        }
        /// <summary>
        /// Runs a query and returns its rows.
        /// </summary>
        public DataTable sqlExecute(string sql)
        {
            return sqlExecute(new SqlCommand(sql));
        }
        internal DataTable sqlExecute(SqlCommand cmd)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(ConnString))
            {
                cmd.Connection = conn;
                new SqlDataAdapter(cmd).Fill(dt);
            }
            return dt;
        }
        /// <summary>
        /// Runs a statement and returns the number of rows it changed.
        /// </summary>
        public int sqlUpdate(SqlCommand cmd)
        {
            using (SqlConnection conn = new SqlConnection(ConnString))
            {
                conn.Open();
                cmd.Connection = conn;
                return cmd.ExecuteNonQuery();
            }
        }
        public int sqlUpdate(string sql)
        {
            return sqlUpdate(new SqlCommand(sql));
        }
    }
}
