// Stand-in for the maker's helper library (Selnotec.PMethod.Sql.SqlConns): the members that
// Selnotec.SalePromotion calls, working through System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;

namespace Selnotec.PMethod.Sql
{
    /// <summary>
    /// Runs stored procedures on one connection, kept open until SqlClose.
    /// </summary>
    public class SqlConns
    {
        private SqlConnection Conn;

        public SqlConns(string ConnString)
        {
            Conn = new SqlConnection(ConnString);
        }
        /// <summary>
        /// Runs the command; [0] of the answer is the DataSet of the result sets it returned.
        /// </summary>
        public object[] ExecProcedures(SqlCommand cmd)
        {
            if (Conn.State != ConnectionState.Open)
            {
                Conn.Open();
            }
            cmd.Connection = Conn;
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return new object[] { ds };
        }
        public void SqlClose()
        {
            Conn.Close();
        }
    }
}
