/*
 * Builds and runs SQL against the SP_Rules_InclNo_Product table, whose rows hold a RulesID and a
 * ProductID. Paged reads copy their arguments into a Pagination_Currency and run it through
 * SqlProc.Exec. Every other read, update and delete builds SQL text and runs it on a new SqlConn
 * opened with Config.getDBString(). Where, sort and set fragments passed as strings go into the
 * SQL text as given. The object-based Insert and Update instead bind RulesID and ProductID as
 * parameters, using the same names and types as ParameterElse.
 */
using System.Data;
using System.Data.SqlClient;
using Selnotec.SalePromotion;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.PMethod;
using Selnotec.PMethod.Sql;
using Selnotec.SqlProc.Parameter;

namespace Selnotec.SalePromotion.Datas.DataLayer.DBOper
{
    public class SP_Rules_InclNo_Product
    {

        /// <summary>
        /// Copies the paging arguments into a Pagination_Currency and runs it through
        /// SqlProc.Exec.Pagination_Currencys. The pagination's RecordCount is then written back
        /// through the ref parameter, so the caller's count goes in and is replaced by whatever
        /// value the pagination object holds after the call.
        /// </summary>
        public static DataTable Select_(string TableName,string PKName, string Fields, string sqlWhere, string sqlSort, int IndexPage, int PageSize , ref int RecordCount)
        {
            Pagination_Currency pagination  = new Pagination_Currency();
            pagination.TableName = TableName;
            pagination.Fields = Fields;
            pagination.PKName = PKName;
            pagination.sqlWhere = sqlWhere;
            pagination.sqlSort = sqlSort;
            pagination.IndexPage = IndexPage;
            pagination.PageSize = PageSize;
            pagination.RecordCount = RecordCount;
            DataTable table = SqlProc.Exec.Pagination_Currencys(pagination);
            RecordCount = pagination.RecordCount;
            return table;
        }

        /// <summary>
        /// Works like the overload above, with the table name fixed to SP_Rules_InclNo_Product.
        /// </summary>
        public static DataTable Select_(string PKName, string Fields, string sqlWhere, string sqlSort, int IndexPage, int PageSize, ref int RecordCount)
        {
            Pagination_Currency pagination = new Pagination_Currency();
            pagination.TableName = "SP_Rules_InclNo_Product";
            pagination.Fields = Fields;
            pagination.PKName = PKName;
            pagination.sqlWhere = sqlWhere;
            pagination.sqlSort = sqlSort;
            pagination.IndexPage = IndexPage;
            pagination.PageSize = PageSize;
            pagination.RecordCount = RecordCount;
            DataTable table = SqlProc.Exec.Pagination_Currencys(pagination);
            RecordCount = pagination.RecordCount; 
            return table;
        }

        /// <summary>
        /// Pages with ID as the key column and every column selected.
        /// </summary>
        public static DataTable Select_(string sqlWhere, string sqlSort, int IndexPage, int PageSize , ref int RecordCount)
        {            
			return Select_("ID", "*", sqlWhere, sqlSort, IndexPage, PageSize, ref RecordCount);
        }

		/// <summary>
		/// Passes empty where and sort strings through to the pagination, so the page is neither
		/// filtered nor sorted.
		/// </summary>
		public static DataTable Select_(int IndexPage, int PageSize , ref int RecordCount)
        {
			return Select_("ID", "*", "", "", IndexPage, PageSize, ref RecordCount);
        }

        /// <summary>
        /// An empty sqlWhere or Sort leaves out the WHERE or ORDER BY clause. Example:
        /// Select("RulesID=5", "ProductID") runs SELECT * FROM SP_Rules_InclNo_Product WHERE
        /// RulesID=5 Order by ProductID.
        /// </summary>
        public static DataTable Select(string sqlWhere, string Sort)
        { 
            DataTable dt = new DataTable();
            string _sql = "SELECT * FROM SP_Rules_InclNo_Product";
            if (sqlWhere != "") { _sql = _sql + " WHERE " + sqlWhere; }
            if (Sort != "") { _sql = _sql + " Order by " + Sort; }
            SqlConn conn = new SqlConn(Config.getDBString());
            dt = conn.sqlExecute(_sql);
            return dt;
        }
        public static DataTable Select(string sqlWhere)
        {
            return Select(sqlWhere, "");
        }
        /// <summary>
        /// An empty where and sort read every row in table order.
        /// </summary>
        public static DataTable Select()
        {
            return Select("", "");
        }

        /// <summary>
        /// RulesID is always in the column list, and ProductID is added only when it is not null,
        /// so a null ProductID leaves that column out of the INSERT. ParameterElse binds parameters
        /// under the same null rule, so the names in VALUES match the bound parameters. Any
        /// exception from connecting or executing is caught and reported as false.
        /// </summary>
        public static bool Insert(DataClasses.SP_Rules_InclNo_Product sp_rules_inclno_product_obj)
        {
            bool IsOk = true;
            string _sql = "Insert Into SP_Rules_InclNo_Product ";
            string _sqlKey = "";
            string _sqlValue = "";
			// _sqlKey is still empty here, so the else branch always runs and starts the list with
			// RulesID.
			if (_sqlKey != "") { _sqlKey += ",RulesID";_sqlValue += ",@RulesID"; } else { _sqlKey = "RulesID";_sqlValue ="@RulesID"; }
			if (sp_rules_inclno_product_obj.ProductID != null)
			{
				if (_sqlKey != "") { _sqlKey += ",ProductID";_sqlValue += ",@ProductID";} else { _sqlKey = "ProductID";_sqlValue ="@ProductID";}
			}
			// Example: with ProductID set, this yields Insert Into SP_Rules_InclNo_Product
			// (RulesID,ProductID) Values (@RulesID,@ProductID).
			_sql = _sql + " (" + _sqlKey + ")";
            _sql = _sql + " Values (" + _sqlValue + ")";
            SqlCommand _cmd = new SqlCommand(_sql);
            _cmd = ParameterElse(_cmd, sp_rules_inclno_product_obj);
            try
            {
                SqlConn conn = new SqlConn(Config.getDBString());
                conn.sqlUpdate(_cmd);
            }
            catch
            {
                IsOk = false;
            }
            return IsOk;
        }
        /// <summary>
        /// Runs the same insert as the overload above, adding the ROWLOCK table hint when isRowlock
        /// is true.
        /// </summary>
        public static bool Insert(DataClasses.SP_Rules_InclNo_Product sp_rules_inclno_product_obj, bool isRowlock)
        {
            bool IsOk = true;
            string _sql = "Insert Into SP_Rules_InclNo_Product ";
            if (isRowlock == true)
            {
                // The hint sits between the table name and the column list, where T-SQL accepts a
                // table hint on INSERT.
                _sql += " WITH (ROWLOCK)";
            }
            string _sqlKey = "";
            string _sqlValue = "";
			if (_sqlKey != "") { _sqlKey += ",RulesID";_sqlValue += ",@RulesID"; } else { _sqlKey = "RulesID";_sqlValue ="@RulesID"; }
			if (sp_rules_inclno_product_obj.ProductID != null)
			{
				if (_sqlKey != "") { _sqlKey += ",ProductID";_sqlValue += ",@ProductID";} else { _sqlKey = "ProductID";_sqlValue ="@ProductID";}
			}
			_sql = _sql + " (" + _sqlKey + ")";
            _sql = _sql + " Values (" + _sqlValue + ")";
            SqlCommand _cmd = new SqlCommand(_sql);
            _cmd = ParameterElse(_cmd, sp_rules_inclno_product_obj);
            try
            {
                SqlConn conn = new SqlConn(Config.getDBString());
                conn.sqlUpdate(_cmd);
            }
            catch
            {
                IsOk = false;
            }
            return IsOk;
        }

        /// <summary>
        /// Both fields are used in the WHERE clause; with no other column to write, RulesID is set
        /// to itself. Returns the affected row count from sqlUpdate.
        /// </summary>
        public static int Update(DataClasses.SP_Rules_InclNo_Product sp_rules_inclno_product_obj)
        {
            // Both fields appear in the WHERE clause, so nothing in the row actually changes.
            string _sqlSet = "RulesID=@RulesID";
            string _sqlWhere = "";
            SqlCommand _cmd = new SqlCommand();
			_cmd.Parameters.AddWithValue("@RulesID", sp_rules_inclno_product_obj.RulesID);
			_cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;
            // _sqlWhere is empty at this point, so the else branch always runs.
            if (_sqlWhere != "")
            {
                _sqlWhere += " and RulesID=@RulesID";
            }
            else
            {
                _sqlWhere += "RulesID=@RulesID";
            }
			// With ProductID null, the WHERE clause matches every row of that RulesID. Otherwise
			// it matches only rows holding that exact pair.
			if (sp_rules_inclno_product_obj.ProductID != null)
			{
				_cmd.Parameters.AddWithValue("@ProductID", sp_rules_inclno_product_obj.ProductID);
				_cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;
				if (_sqlWhere != "")
				{
					_sqlWhere += " and ProductID=@ProductID";
				}
				else
				{
					_sqlWhere += "ProductID=@ProductID";
				}
			}
			// Example: Update SP_Rules_InclNo_Product Set RulesID=@RulesID Where RulesID=@RulesID
			// and ProductID=@ProductID.
			_cmd.CommandText = "Update SP_Rules_InclNo_Product Set " + _sqlSet + " Where " + _sqlWhere;
            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_cmd);
        }
        /// <summary>
        /// Builds the same statement as Update above, adding the rowlock hint after the table name
        /// when isRowlock is true.
        /// </summary>
        public static int Update(DataClasses.SP_Rules_InclNo_Product sp_rules_inclno_product_obj, bool isRowlock)
        {
            string _sqlSet = "RulesID=@RulesID";
            string _sqlWhere = "";
            SqlCommand _cmd = new SqlCommand();
			_cmd.Parameters.AddWithValue("@RulesID", sp_rules_inclno_product_obj.RulesID);
			_cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;
            if (_sqlWhere != "")
            {
                _sqlWhere += " and RulesID=@RulesID";
            }
            else
            {
                _sqlWhere += "RulesID=@RulesID";
            }
			if (sp_rules_inclno_product_obj.ProductID != null)
			{
				_cmd.Parameters.AddWithValue("@ProductID", sp_rules_inclno_product_obj.ProductID);
				_cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;
				if (_sqlWhere != "")
				{
					_sqlWhere += " and ProductID=@ProductID";
				}
				else
				{
					_sqlWhere += "ProductID=@ProductID";
				}
			}
			if (isRowlock == true)
            {
                _cmd.CommandText = "Update SP_Rules_InclNo_Product With(rowlock) Set " + _sqlSet + " Where " + _sqlWhere;
            }
            else
            {
                _cmd.CommandText = "Update SP_Rules_InclNo_Product Set " + _sqlSet + " Where " + _sqlWhere;
            }
            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_cmd);
        }
        /// <summary>
        /// Runs the set and where fragments as plain text with no parameters. An empty sqlWhere
        /// leaves nothing after Where, and SQL Server rejects that statement.
        /// </summary>
        public static int Update(string sqlSet, string sqlWhere)
        {
            string _sql = "Update SP_Rules_InclNo_Product Set " + sqlSet + " Where " + sqlWhere;
            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_sql);
        }       
        /// <summary>
        /// Only the parameters of setParameters are used; its own command text is ignored. Each
        /// parameter is copied by name, type, size and value into a new SqlParameter, because
        /// ADO.NET throws if the same SqlParameter instance is added to a second command's
        /// collection.
        /// </summary>
        public static int Update(string sqlSet, SqlCommand setParameters, string sqlWhere)
        {
            string _sql =  "Update SP_Rules_InclNo_Product Set " + sqlSet + " Where " + sqlWhere;
            SqlCommand _cmd = new SqlCommand(_sql);
            for (int i = 0; i < setParameters.Parameters.Count; i++)
            {
                _cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
                _cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value; 
            }

            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_cmd);
        }
        /// <summary>
        /// WITH (ROWLOCK) goes between the table name and Set when isRowlock is true.
        /// </summary>
        public static int Update_Row(string sqlSet, string sqlWhere, bool isRowlock)
        {
            string _sql = "";
            if (isRowlock == true)
            {
                _sql = "Update SP_Rules_InclNo_Product WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                _sql = "Update SP_Rules_InclNo_Product Set " + sqlSet + " Where " + sqlWhere;
            }
            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_sql);
        }
        /// <summary>
        /// Combines the rowlock choice of Update_Row with the parameter copying of Update(sqlSet,
        /// setParameters, sqlWhere).
        /// </summary>
        public static int Update_Row(string sqlSet, SqlCommand setParameters, string sqlWhere, bool isRowlock)
        {
            string _sql = "";
            if (isRowlock == true)
            {
                _sql = "Update SP_Rules_InclNo_Product WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                _sql = "Update SP_Rules_InclNo_Product Set " + sqlSet + " Where " + sqlWhere;
            }
            SqlCommand _cmd = new SqlCommand(_sql);
            for (int i = 0; i < setParameters.Parameters.Count; i++)
            {
                _cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
                _cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value;
            }

            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_cmd);
        }

        /// <summary>
        /// Deletes every row the where fragment matches and returns the value sqlUpdate gives back.
        /// </summary>
        public static int Delete(string sqlWhere)
        {
            string _sql = "Delete SP_Rules_InclNo_Product Where " + sqlWhere;
            SqlConn conn = new SqlConn(Config.getDBString());
            return conn.sqlUpdate(_sql);
        }

        public static SqlCommand ParameterElse(SqlCommand cmd, DataClasses.SP_Rules_InclNo_Product sp_rules_inclno_product_obj)
        {
			cmd.Parameters.AddWithValue("@RulesID", sp_rules_inclno_product_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;
			if (sp_rules_inclno_product_obj.ProductID != null)
			{
				cmd.Parameters.AddWithValue("@ProductID", sp_rules_inclno_product_obj.ProductID);
				cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;
			}
			return cmd;
        }
    }
}
