// Stand-in for the maker's helper library (Selnotec.SqlProc): the paged read that
// Selnotec.SalePromotion calls, working through System.Data.SqlClient.
using System.Data;
using System.Data.SqlClient;
using Selnotec.PMethod.Sql;
using Selnotec.SqlProc.Parameter;

namespace Selnotec.SqlProc.Parameter
{
    /// <summary>
    /// One page of a table: page IndexPage (the first is 1) of PageSize rows; RecordCount is set
    /// to the number of matching rows.
    /// </summary>
    public class Pagination_Currency
    {
        public string TableName;
        public string Fields;
        public string PKName;
        public string sqlWhere;
        public string sqlSort;
        public int IndexPage;
        public int PageSize;
        public int RecordCount;
    }
}

namespace Selnotec.SqlProc
{
    public class Exec
    {
        /// <summary>
        /// Returns the page that the parameter asks for, on the default connection string, ordered
        /// by sqlSort, else by PKName.
        /// </summary>
        public static DataTable Pagination_Currencys(Pagination_Currency p)
        {
            string where = string.IsNullOrEmpty(p.sqlWhere) ? "" : " WHERE " + p.sqlWhere;
            string sort = string.IsNullOrEmpty(p.sqlSort) ? p.PKName : p.sqlSort;
            SqlConn conn = new SqlConn();
            DataTable count = conn.sqlExecute("SELECT COUNT(*) FROM " + p.TableName + where);
            p.RecordCount = System.Convert.ToInt32(count.Rows[0][0]);
            SqlCommand cmd = new SqlCommand("SELECT " + p.Fields + " FROM " + p.TableName + where + " ORDER BY " + sort
                + " OFFSET @Skip ROWS FETCH NEXT @PageSize ROWS ONLY");
            cmd.Parameters.Add("@Skip", SqlDbType.Int).Value = (p.IndexPage - 1) * p.PageSize;
            cmd.Parameters.Add("@PageSize", SqlDbType.Int).Value = p.PageSize;
            return conn.sqlExecute(cmd);
        }
    }
}
