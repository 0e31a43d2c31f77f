/*
 * Reads, inserts, updates and deletes rows of the SP_Rules_Largess table through static methods,
 * each of which opens a new SqlConn from Config.getDBString(). The shorter Select_ overloads fill
 * in defaults and pass through to the full paging overload, which hands a Pagination_Currency
 * object to Pagination_Currencys and copies its record count back. The Select overloads build a
 * plain SELECT instead. Insert builds its column list by hand and takes its parameter values from
 * ParameterElse, so the two must agree on which columns appear. The typed Update overloads match a
 * row by RulesID, GroupInt and, when set, ProductID, and they write ProductDesc, Qty and Price;
 * the string overloads splice caller SQL fragments in directly.
 */
using System.Data;
using System.Data.SqlClient;

using Selnotec.PMethod.Sql;
using Selnotec.SqlProc;
using Selnotec.SqlProc.Parameter;
using Selnotec.SalePromotion.Datas.DataLayer;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;

namespace Selnotec.SalePromotion.Datas.DataLayer.DBOper
{
	public class SP_Rules_Largess
	{
		#region Select

		/// <summary>
		/// 查询（通用分页）
		/// </summary>
		/// <param name="TableName">表名称（可为多表关联名称）</param>
        /// <param name="PKName">表或视图的主键</param>
		/// <param name="Fields">对象字段</param>
		/// <param name="sqlWhere">条件语句（不带"WHERE"关键字）</param>
        /// <param name="sqlSort">排序语句（不带"order by",升序ASC/降序DESC）</param>
		/// <param name="IndexPage">页码</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="RecordCount">总记录数</param>
		/// <returns></returns>
        public static DataTable Select_(string TableName, string PKName, string Fields, string sqlWhere, string sqlSort, int IndexPage, int PageSize, ref int RecordCount)
        {
            // Every paging setting travels in one Pagination_Currency object, and RecordCount is
            // seeded from the caller's value before the call.
            Pagination_Currency parm = new Pagination_Currency();
            parm.TableName = TableName;
            parm.Fields = Fields;
            parm.PKName = PKName;
            parm.sqlWhere = sqlWhere;
            parm.sqlSort = sqlSort;
            parm.IndexPage = IndexPage;
            parm.PageSize = PageSize;
            parm.RecordCount = RecordCount;
            DataTable _dt = Selnotec.SqlProc.Exec.Pagination_Currencys(parm);
            // Copying parm.RecordCount back after the call is what lets the ref argument carry the
            // total from Pagination_Currencys to the caller; without this line the caller would
            // only see its own input value.
            RecordCount = parm.RecordCount;
            return _dt;
        }

		/// <summary>
		/// 查询（通用分页）
		/// </summary>
        /// <param name="PKName">表或视图的主键</param>
		/// <param name="Fields">对象字段</param>
		/// <param name="sqlWhere">条件语句（不带"WHERE"关键字）</param>
        /// <param name="sqlSort">排序语句（不带"order by",升序ASC/降序DESC）</param>
		/// <param name="IndexPage">页码</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="RecordCount">总记录数</param>
		/// <returns></returns>
        public static DataTable Select_(string PKName, string Fields, string sqlWhere, string sqlSort, int IndexPage, int PageSize, ref int RecordCount)
        {
            Pagination_Currency parm = new Pagination_Currency();
            // This follows the same path as the overload above with the table name fixed, so a
            // caller only supplies the key, columns, filter and sort.
            parm.TableName = "SP_Rules_Largess";
            parm.Fields = Fields;
            parm.PKName = PKName;
            parm.sqlWhere = sqlWhere;
            parm.sqlSort = sqlSort;
            parm.IndexPage = IndexPage;
            parm.PageSize = PageSize;
            parm.RecordCount = RecordCount;
            DataTable _dt = Selnotec.SqlProc.Exec.Pagination_Currencys(parm);
            RecordCount = parm.RecordCount;
            return _dt;
        }

		/// <summary>
		/// 查询（通用分页）
		/// </summary>
		/// <param name="sqlWhere">条件语句（不带"WHERE"关键字）</param>
        /// <param name="sqlSort">排序语句（不带"order by",升序ASC/降序DESC）</param>
		/// <param name="IndexPage">页码</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="RecordCount">总记录数</param>
		/// <returns></returns>
        public static DataTable Select_(string sqlWhere, string sqlSort, int IndexPage, int PageSize, ref int RecordCount)
        {
			// This defaults to key column ID and all columns (*). For example, Select_("Qty>0",
			// "ID DESC", 2, 20, ref n) asks for the second page of 20 rows.
			return Select_("ID", "*", sqlWhere, sqlSort, IndexPage, PageSize, ref RecordCount);
        }

		/// <summary>
		/// 查询（只能适用于单张表的查询）
		/// </summary>
		/// <param name="IndexPage">页码</param>
		/// <param name="PageSize">每页记录数</param>
		/// <param name="RecordCount">总记录数</param>
		/// <returns></returns>
        public static DataTable Select_(int IndexPage, int PageSize, ref int RecordCount)
        {
            // With an empty filter and sort, the whole table is paged by ID.
            return Select_("ID", "*", "", "", IndexPage, PageSize, ref RecordCount);
        }

		/// <summary>
		/// 查询（可排序）
		/// </summary>
		/// <param name="sqlWhere">WHERE 语句</param>
		/// <returns>DataTable</returns>
		public static DataTable Select(string sqlWhere, string Sort)
		{
			DataTable dt = new DataTable();
			string strSql = "SELECT * FROM SP_Rules_Largess";
			// Only an exact empty string skips a clause, and a null argument is not treated as
			// empty. For example, Select("RulesID=5", "") gives SELECT * FROM SP_Rules_Largess
			// WHERE RulesID=5 with no ORDER BY.
			if (sqlWhere != "" )
			{
				strSql += " WHERE " + sqlWhere; 
			}
            if (Sort != "")
            {
                strSql += " Order by " + Sort;
            }
            // Each call uses a new SqlConn, and the result replaces the DataTable created above.
            dt = new SqlConn(Config.getDBString()).sqlExecute(strSql);
			return dt;
		}

		/// <summary>
		/// 查询（查询条件，不带"where"字符,无排序）
		/// </summary>
		/// <returns>DataTable</returns>
		public static DataTable Select(string sqlWhere)
		{
			return Select(sqlWhere, "");
		}

		/// <summary>
		/// 查询（查询全部数据，无排序）
		/// </summary>
		/// <returns>DataTable</returns>
		public static DataTable Select()
		{
			return Select("", "");
		}
		#endregion

		#region Insert,Update
		/// <summary>
		/// 插入
		/// </summary>
		/// <returns></returns>
		public static bool Insert(DataClasses.SP_Rules_Largess sp_rules_largess_obj)
		{
			// _can stays true unless sqlUpdate throws; any exception is swallowed and is reported
			// only as a false return.
			bool _can = true;
			string strSql = "Insert Into SP_Rules_Largess ";
			string strField = "";
			string strValues = "";
            SqlCommand cmd;

			// strField is still empty at this point, so the else branch runs and RulesID becomes
			// the first column; each later check then takes the comma branch.
			if (strField != "")
			{
				strField += ",RulesID";
				strValues += ",@RulesID";
			}
			else
			{
				strField = "RulesID";
				strValues = "@RulesID";
			}

			if (strField != "")
			{
				strField += ",GroupInt";
				strValues += ",@GroupInt";
			}
			else
			{
				strField = "GroupInt";
				strValues = "@GroupInt";
			}

			// ProductID and ProductDesc are listed only when non-null. ParameterElse applies the
			// same null tests, so each @name in the VALUES list has a matching parameter. A column
			// added here without a matching parameter there would make the statement reference an
			// undeclared variable.
			if (sp_rules_largess_obj.ProductID != null)
			{
				if (strField != "")
				{
					strField += ",ProductID";
					strValues += ",@ProductID";
				}
				else
				{
					strField = "ProductID";
					strValues = "@ProductID";
				}
			}

			if (sp_rules_largess_obj.ProductDesc != null)
			{
				if (strField != "")
				{
					strField += ",ProductDesc";
					strValues += ",@ProductDesc";
				}
				else
				{
					strField = "ProductDesc";
					strValues = "@ProductDesc";
				}
			}

			if (strField != "")
			{
				strField += ",Qty";
				strValues += ",@Qty";
			}
			else
			{
				strField = "Qty";
				strValues = "@Qty";
			}

			if (strField != "")
			{
				strField += ",Price";
				strValues += ",@Price";
			}
			else
			{
				strField = "Price";
				strValues = "@Price";
			}

			// For example, with ProductDesc null, the finished text is Insert Into
			// SP_Rules_Largess  (RulesID,GroupInt,ProductID,Qty,Price) Values
			// (@RulesID,@GroupInt,@ProductID,@Qty,@Price).
			strSql += " (" + strField + ")";
			strSql += " Values (" + strValues + ")";

            cmd = new System.Data.SqlClient.SqlCommand(strSql);
            cmd = ParameterElse(cmd, sp_rules_largess_obj);

			try
			{
				new SqlConn(Config.getDBString()).sqlUpdate(cmd);
			}
			catch
			{
				_can = false;
			}

			return _can;		
		}
		/// <summary>
		/// 插入
		/// </summary>
		/// <returns></returns>
		public static bool Insert(DataClasses.SP_Rules_Largess sp_rules_largess_obj,bool isRowlock)
		{
			bool _can = true;
			string strSql = "Insert Into SP_Rules_Largess ";
			// The hint goes after the table name and before the column list, as in Insert Into
			// SP_Rules_Largess  WITH (ROWLOCK) (RulesID,...). In every other respect this overload
			// matches the one above.
			if (isRowlock)
				strSql += " WITH (ROWLOCK)";
			string strField = "";
			string strValues = "";
            SqlCommand cmd;

			if (strField != "")
			{
				strField += ",RulesID";
				strValues += ",@RulesID";
			}
			else
			{
				strField = "RulesID";
				strValues = "@RulesID";
			}

			if (strField != "")
			{
				strField += ",GroupInt";
				strValues += ",@GroupInt";
			}
			else
			{
				strField = "GroupInt";
				strValues = "@GroupInt";
			}

			if (sp_rules_largess_obj.ProductID != null)
			{
				if (strField != "")
				{
					strField += ",ProductID";
					strValues += ",@ProductID";
				}
				else
				{
					strField = "ProductID";
					strValues = "@ProductID";
				}
			}

			if (sp_rules_largess_obj.ProductDesc != null)
			{
				if (strField != "")
				{
					strField += ",ProductDesc";
					strValues += ",@ProductDesc";
				}
				else
				{
					strField = "ProductDesc";
					strValues = "@ProductDesc";
				}
			}

			if (strField != "")
			{
				strField += ",Qty";
				strValues += ",@Qty";
			}
			else
			{
				strField = "Qty";
				strValues = "@Qty";
			}

			if (strField != "")
			{
				strField += ",Price";
				strValues += ",@Price";
			}
			else
			{
				strField = "Price";
				strValues = "@Price";
			}

			strSql += " (" + strField + ")";
			strSql += " Values (" + strValues + ")";

            cmd = new System.Data.SqlClient.SqlCommand(strSql);
            cmd = ParameterElse(cmd, sp_rules_largess_obj);

			try
			{
				new SqlConn(Config.getDBString()).sqlUpdate(cmd);
			}
			catch
			{
				_can = false;
			}

			return _can;		
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update(DataClasses.SP_Rules_Largess sp_rules_largess_obj)
		{
			// strWhere collects the columns that pick the row and strSet the columns that are
			// written; no column appears in both lists.
			string strSet = "";
			string strWhere = "";

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            // RulesID and GroupInt are always part of the match, so the object's values for them
            // must name an existing row or nothing is updated.
            cmd.Parameters.AddWithValue("@RulesID", sp_rules_largess_obj.RulesID);
            cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;

			if (strWhere != "")
			{
				strWhere += " and RulesID=@RulesID";
			}
			else
			{
				strWhere += "RulesID=@RulesID";
			}

            cmd.Parameters.AddWithValue("@GroupInt", sp_rules_largess_obj.GroupInt);
            cmd.Parameters["@GroupInt"].SqlDbType = SqlDbType.Int;

			if (strWhere != "")
			{
				strWhere += " and GroupInt=@GroupInt";
			}
			else
			{
				strWhere += "GroupInt=@GroupInt";
			}

			// A non-null ProductID narrows the match. When it is null, it is left out of both the
			// filter and the parameters, so rows are matched on RulesID and GroupInt alone.
			if (sp_rules_largess_obj.ProductID != null)
			{
                cmd.Parameters.AddWithValue("@ProductID", sp_rules_largess_obj.ProductID);
                cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;

				if (strWhere != "")
				{
					strWhere += " and ProductID=@ProductID";
				}
				else
				{
					strWhere += "ProductID=@ProductID";
				}
			}

			// ProductDesc is written only when non-null, so a null keeps the stored text rather
			// than clearing it.
			if (sp_rules_largess_obj.ProductDesc != null)
			{
                cmd.Parameters.AddWithValue("@ProductDesc", sp_rules_largess_obj.ProductDesc);
                cmd.Parameters["@ProductDesc"].SqlDbType = SqlDbType.NVarChar;

				if (strSet != "")
				{
					strSet += ",ProductDesc=@ProductDesc";
				}
				else
				{
					strSet += "ProductDesc=@ProductDesc";
				}
			}

            // Qty and Price are always written, with Price sent as SqlDbType.Float.
            cmd.Parameters.AddWithValue("@Qty", sp_rules_largess_obj.Qty);
            cmd.Parameters["@Qty"].SqlDbType = SqlDbType.Int;

			if (strSet != "")
			{
				strSet += ",Qty=@Qty";
			}
			else
			{
				strSet += "Qty=@Qty";
			}

            cmd.Parameters.AddWithValue("@Price", sp_rules_largess_obj.Price);
            cmd.Parameters["@Price"].SqlDbType = SqlDbType.Float;

			if (strSet != "")
			{
				strSet += ",Price=@Price";
			}
			else
			{
				strSet += "Price=@Price";
			}


            // For example, with ProductID "A1" and ProductDesc null, this yields Update
            // SP_Rules_Largess Set Qty=@Qty,Price=@Price Where RulesID=@RulesID and
            // GroupInt=@GroupInt and ProductID=@ProductID.
            cmd.CommandText = "Update SP_Rules_Largess Set " + strSet + " Where " + strWhere;

			// The row count from sqlUpdate is returned as it is; unlike Insert, this method
			// catches no exception.
			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update(DataClasses.SP_Rules_Largess sp_rules_largess_obj, bool isRowlock)
		{
			string strSet = "";
			string strWhere = "";

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
            cmd.Parameters.AddWithValue("@RulesID", sp_rules_largess_obj.RulesID);
            cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;

			if (strWhere != "")
			{
				strWhere += " and RulesID=@RulesID";
			}
			else
			{
				strWhere += "RulesID=@RulesID";
			}

            cmd.Parameters.AddWithValue("@GroupInt", sp_rules_largess_obj.GroupInt);
            cmd.Parameters["@GroupInt"].SqlDbType = SqlDbType.Int;

			if (strWhere != "")
			{
				strWhere += " and GroupInt=@GroupInt";
			}
			else
			{
				strWhere += "GroupInt=@GroupInt";
			}

			if (sp_rules_largess_obj.ProductID != null)
			{
                cmd.Parameters.AddWithValue("@ProductID", sp_rules_largess_obj.ProductID);
                cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;

				if (strWhere != "")
				{
					strWhere += " and ProductID=@ProductID";
				}
				else
				{
					strWhere += "ProductID=@ProductID";
				}
			}

			if (sp_rules_largess_obj.ProductDesc != null)
			{
                cmd.Parameters.AddWithValue("@ProductDesc", sp_rules_largess_obj.ProductDesc);
                cmd.Parameters["@ProductDesc"].SqlDbType = SqlDbType.NVarChar;

				if (strSet != "")
				{
					strSet += ",ProductDesc=@ProductDesc";
				}
				else
				{
					strSet += "ProductDesc=@ProductDesc";
				}
			}

            cmd.Parameters.AddWithValue("@Qty", sp_rules_largess_obj.Qty);
            cmd.Parameters["@Qty"].SqlDbType = SqlDbType.Int;

			if (strSet != "")
			{
				strSet += ",Qty=@Qty";
			}
			else
			{
				strSet += "Qty=@Qty";
			}

            cmd.Parameters.AddWithValue("@Price", sp_rules_largess_obj.Price);
            cmd.Parameters["@Price"].SqlDbType = SqlDbType.Float;

			if (strSet != "")
			{
				strSet += ",Price=@Price";
			}
			else
			{
				strSet += "Price=@Price";
			}

			// The with(rowlock) table hint sits between the table name and Set; apart from that,
			// the statement is the same as in the overload above.
			if (isRowlock)
			{
                cmd.CommandText = "Update SP_Rules_Largess With(rowlock) Set " + strSet + " Where " + strWhere;
			}
			else
			{
                cmd.CommandText = "Update SP_Rules_Largess Set " + strSet + " Where " + strWhere;
			}

			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update(string sqlSet, string sqlWhere)
		{
            // Both fragments are inserted as given, so they are written without the Set and Where
            // keywords. For example, Update("Qty=2", "RulesID=3") runs Update SP_Rules_Largess Set
            // Qty=2 Where RulesID=3.
            string strSql = "Update SP_Rules_Largess Set " + sqlSet + " Where " + sqlWhere;

			return new SqlConn(Config.getDBString()).sqlUpdate(strSql);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update(string sqlSet, SqlCommand setParameters, string sqlWhere)
		{
            string strSql = "Update SP_Rules_Largess Set " + sqlSet + " Where " + sqlWhere;
			SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSql);
			// Each parameter is rebuilt from its name, type, size and value rather than moved,
			// because a SqlParameter can belong to only one SqlParameterCollection at a time. The
			// caller's command keeps its own parameters.
			for (int i = 0; i < setParameters.Parameters.Count; i++)
			{
				cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
				cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value;
			}

			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}


		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update_Row(string sqlSet, string sqlWhere, bool isRowlock)
		{
			string strSql = "";
            if (isRowlock)
            {
                // WITH (ROWLOCK) asks SQL Server to lock at row level for this statement; the
                // fragments are spliced in the same way as in Update.
                strSql = "Update SP_Rules_Largess WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                strSql = "Update SP_Rules_Largess Set " + sqlSet + " Where " + sqlWhere;
            }
			return new SqlConn(Config.getDBString()).sqlUpdate(strSql);
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <returns></returns>
		public static int Update_Row(string sqlSet, SqlCommand setParameters, string sqlWhere, bool isRowlock)
		{
			string strSql = "";

            if (isRowlock)
            {
                // This picks the statement text as Update_Row does above, then copies the caller's
                // parameters in the same way as Update.
                strSql = "Update SP_Rules_Largess WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                strSql = "Update SP_Rules_Largess Set " + sqlSet + " Where " + sqlWhere;
            }

			SqlCommand cmd = new System.Data.SqlClient.SqlCommand(strSql);
			for (int i = 0; i < setParameters.Parameters.Count; i++)
			{
				cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
				cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value;
			}

			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		#endregion

		#region Delete
		/// <summary>
		/// 删除记录
		/// </summary>
		/// <param name="sqlWhere">WHERE 语句</param>
		/// <returns></returns>
		public static int Delete(string sqlWhere)
		{
			// sqlWhere is placed straight after Where. For example, Delete("RulesID=3") removes
			// every row with that RulesID and returns how many rows went.
			string strSql = "Delete SP_Rules_Largess Where " + sqlWhere;

			return new SqlConn(Config.getDBString()).sqlUpdate(strSql);
		}

		#endregion

		#region 公共
        /// <summary>
        /// 公共属性设置
        /// </summary>
        /// <param name="cmd">SqlCommand</param>
        /// <param name="sp_rules_largess_obj">SP_Rules_Largess</param>
        /// <returns></returns>
        public static SqlCommand ParameterElse(SqlCommand cmd, DataClasses.SP_Rules_Largess sp_rules_largess_obj)
        {
            // This adds parameters for the same columns, and under the same null rules, that
            // Insert lists, then returns the same cmd it was given. Each AddWithValue is followed
            // by an explicit SqlDbType, so the type is fixed rather than inferred from the value.
            cmd.Parameters.AddWithValue("@RulesID", sp_rules_largess_obj.RulesID);
            cmd.Parameters["@RulesID"].SqlDbType = SqlDbType.Int;

            cmd.Parameters.AddWithValue("@GroupInt", sp_rules_largess_obj.GroupInt);
            cmd.Parameters["@GroupInt"].SqlDbType = SqlDbType.Int;

            // A null ProductID or ProductDesc adds no parameter, which matches Insert leaving that
            // column out of its list.
            if (sp_rules_largess_obj.ProductID != null)
            {
                cmd.Parameters.AddWithValue("@ProductID", sp_rules_largess_obj.ProductID);
                cmd.Parameters["@ProductID"].SqlDbType = SqlDbType.NVarChar;
            }

            if (sp_rules_largess_obj.ProductDesc != null)
            {
                cmd.Parameters.AddWithValue("@ProductDesc", sp_rules_largess_obj.ProductDesc);
                cmd.Parameters["@ProductDesc"].SqlDbType = SqlDbType.NVarChar;
            }

            cmd.Parameters.AddWithValue("@Qty", sp_rules_largess_obj.Qty);
            cmd.Parameters["@Qty"].SqlDbType = SqlDbType.Int;

            cmd.Parameters.AddWithValue("@Price", sp_rules_largess_obj.Price);
            cmd.Parameters["@Price"].SqlDbType = SqlDbType.Float;

            return cmd;
        }

        #endregion

	}


}
