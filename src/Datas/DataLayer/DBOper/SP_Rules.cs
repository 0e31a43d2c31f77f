/*
 * Builds and runs SQL statements against the SP_Rules table: paged and plain reads, inserts and
 * updates built from a rule object, updates from caller-supplied SET and WHERE text, and deletes.
 * Insert and Update decide which columns to include from the same null checks and date thresholds
 * that ParameterElse uses, so the column list and the parameter set match. Each method opens its
 * own SqlConn from Config.getDBString(), and no state is kept between calls. Reads return a
 * DataTable. Insert reports failure as false. Update and Delete pass back the int that sqlUpdate
 * returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SqlProc;
using Selnotec.SqlProc.Parameter;
using Selnotec.PMethod.Sql;

namespace Selnotec.SalePromotion.Datas.DataLayer.DBOper
{
    /// <summary>
    /// A stateless holder of static methods. Callers need no instance and no call order, because
    /// each method builds its own command and connection.
    /// </summary>
    public class SP_Rules
    {
        #region Select

        /// <summary>
        /// Fills a Pagination_Currency object from the arguments, hands it to
        /// Exec.Pagination_Currencys for the page of rows, and then copies the object's RecordCount
        /// back into the caller's ref variable. Fields, sqlWhere and sqlSort are passed on as
        /// given.
        /// </summary>
        public static System.Data.DataTable Select_(string TableName,string PKName,string Fields,string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
        {
			Pagination_Currency pagination=new Pagination_Currency();
			pagination.TableName=TableName;
			pagination.Fields=Fields;
			pagination.PKName=PKName;
			pagination.sqlWhere=sqlWhere;
			pagination.sqlSort=sqlSort;
			pagination.IndexPage=IndexPage;
			pagination.PageSize=PageSize;
			// The caller's current RecordCount goes in with the request. The shown code never
			// changes it on the way in, so any use of it depends on the pagination routine.
			pagination.RecordCount=RecordCount;
			System.Data.DataTable dtbl=Exec.Pagination_Currencys(pagination);
			// This read-back is what makes RecordCount a ref result. Whatever value the pagination
			// object holds after the call replaces the caller's value, even if the routine leaves
			// it unchanged.
			RecordCount=pagination.RecordCount;
			return dtbl;
        }
        /// <summary>
        /// The same paging as above with the table fixed to SP_Rules. Callers choose only the key
        /// column, field list, filter and sort.
        /// </summary>
        public static System.Data.DataTable Select_(string PKName,string Fields,string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
        {
			Pagination_Currency pagination=new Pagination_Currency();
			pagination.TableName="SP_Rules";
			pagination.Fields=Fields;
			pagination.PKName=PKName;
			pagination.sqlWhere=sqlWhere;
			pagination.sqlSort=sqlSort;
			pagination.IndexPage=IndexPage;
			pagination.PageSize=PageSize;
			pagination.RecordCount=RecordCount;
			System.Data.DataTable dtbl=Exec.Pagination_Currencys(pagination);
			RecordCount=pagination.RecordCount;
			return dtbl;
        }
        public static System.Data.DataTable Select_(string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
        {
			// Defaults the key column to "ID" and the field list to "*". A call such as
			// Select_("Enabled=1", "PostDate desc", 1, 20, ref n) pages through every column of
			// the matching rows.
			return Select_("ID","*",sqlWhere,sqlSort,IndexPage,PageSize,ref RecordCount);
        }
        public static System.Data.DataTable Select_(int IndexPage,int PageSize,ref int RecordCount)
        {
			// Passes empty filter and sort strings, so the whole table is paged in the routine's
			// default order.
			return Select_("ID","*","","",IndexPage,PageSize,ref RecordCount);
        }
        /// <summary>
        /// Concatenates the statement from the given text. For example, ("Enabled=1", "RulesID")
        /// gives "SELECT * FROM SP_Rules WHERE Enabled=1 Order by RulesID". The result of
        /// sqlExecute is returned as it comes.
        /// </summary>
        public static System.Data.DataTable Select(string sqlWhere,string Sort)
        {
			System.Data.DataTable dt=new DataTable();
			string sql="SELECT * FROM SP_Rules";
			// Only an exact empty string drops a clause. A null argument is not equal to "", so it
			// still adds the keyword, followed by nothing.
			if(sqlWhere!="")
			{
				sql+= " WHERE "+sqlWhere;
			}
			if(Sort!="")
			{
				sql+= " Order by "+Sort;
			}
			// A new SqlConn is built on every call from the configured connection string.
			Selnotec.PMethod.Sql.SqlConn sqlconn=new Selnotec.PMethod.Sql.SqlConn(Selnotec.SalePromotion.Config.getDBString());
			dt=sqlconn.sqlExecute(sql);
			return dt;
        }
        public static System.Data.DataTable Select(string sqlWhere)
        {
			// Asks for no ORDER BY clause.
			return Select(sqlWhere,"");
        }
        public static System.Data.DataTable Select()
        {
			// Asks for no filter and no ordering, so the whole table comes back.
			return Select("","");
        }
        #endregion

        #region Insert
        /// <summary>
        /// Builds an INSERT whose column list holds only the columns this object should supply,
        /// binds their values through ParameterElse, and runs it. It returns true unless running
        /// the statement throws.
        /// </summary>
        public static bool Insert(Selnotec.SalePromotion.Datas.DataLayer.DataClasses.SP_Rules sp_rules_obj)
        {
            bool isok = true;
            string sql = "Insert Into SP_Rules ";
            string sqlFields="";
            string sqlValues="";

			// sqlFields is still empty at this point, so the else branch runs and RulesID becomes
			// the first column with no leading comma. Each later block uses the same test to
			// decide whether a comma is needed.
			if(sqlFields!="")
			{
				sqlFields+= ",RulesID";
				sqlValues+= ",@RulesID";
			}
			else
			{
				sqlFields=  "RulesID";
				sqlValues=  "@RulesID";
			}
			// A null RulesName leaves the column out of the INSERT entirely instead of sending a
			// null value. The same rule applies to UserLevelIDs and ShareRulesIDs.
			if(sp_rules_obj.RulesName!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",RulesName";
					sqlValues+= ",@RulesName";
				}
				else
				{
					sqlFields=  "RulesName";
					sqlValues=  "@RulesName";
				}
			}
			// Fields without a presence check, such as F_Money and F_Qty, are always written.
			// Their current values go in even when the caller never set them.
			if(sqlFields!="")
			{
				sqlFields+= ",F_Money";
				sqlValues+= ",@F_Money";
			}
			else
			{
				sqlFields=  "F_Money";
				sqlValues=  "@F_Money";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",F_Qty";
				sqlValues+= ",@F_Qty";
			}
			else
			{
				sqlFields=  "F_Qty";
				sqlValues=  "@F_Qty";
			}
			if(sp_rules_obj.UserLevelIDs!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",UserLevelIDs";
					sqlValues+= ",@UserLevelIDs";
				}
				else
				{
					sqlFields=  "UserLevelIDs";
					sqlValues=  "@UserLevelIDs";
				}
			}
			if(sp_rules_obj.ShareRulesIDs!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",ShareRulesIDs";
					sqlValues+= ",@ShareRulesIDs";
				}
				else
				{
					sqlFields=  "ShareRulesIDs";
					sqlValues=  "@ShareRulesIDs";
				}
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Discount";
				sqlValues+= ",@Discount";
			}
			else
			{
				sqlFields=  "Discount";
				sqlValues=  "@Discount";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Order_Value";
				sqlValues+= ",@Order_Value";
			}
			else
			{
				sqlFields=  "Order_Value";
				sqlValues=  "@Order_Value";
			}
			// A date goes in only if it is strictly later than 2 January 1753. A default DateTime
			// (year 1) fails the test, so the column is left out. A date of exactly 1753-01-02 is
			// also left out.
			if(sp_rules_obj.B_Date>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",B_Date";
					sqlValues+= ",@B_Date";
				}
				else
				{
					sqlFields=  "B_Date";
					sqlValues=  "@B_Date";
				}
			}
			if(sp_rules_obj.E_Date>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",E_Date";
					sqlValues+= ",@E_Date";
				}
				else
				{
					sqlFields=  "E_Date";
					sqlValues=  "@E_Date";
				}
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsNet";
				sqlValues+= ",@IsNet";
			}
			else
			{
				sqlFields=  "IsNet";
				sqlValues=  "@IsNet";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsExt";
				sqlValues+= ",@IsExt";
			}
			else
			{
				sqlFields=  "IsExt";
				sqlValues=  "@IsExt";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsSPDesc";
				sqlValues+= ",@IsSPDesc";
			}
			else
			{
				sqlFields=  "IsSPDesc";
				sqlValues=  "@IsSPDesc";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsAdd";
				sqlValues+= ",@IsAdd";
			}
			else
			{
				sqlFields=  "IsAdd";
				sqlValues=  "@IsAdd";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsAllDiscount";
				sqlValues+= ",@IsAllDiscount";
			}
			else
			{
				sqlFields=  "IsAllDiscount";
				sqlValues=  "@IsAllDiscount";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Enabled";
				sqlValues+= ",@Enabled";
			}
			else
			{
				sqlFields=  "Enabled";
				sqlValues=  "@Enabled";
			}
			// PostDate follows the same rule as the other dates. If the value is not later than
			// the threshold, the statement leaves the column out.
			if(sp_rules_obj.PostDate>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",PostDate";
					sqlValues+= ",@PostDate";
				}
				else
				{
					sqlFields=  "PostDate";
					sqlValues=  "@PostDate";
				}
			}


            // With a null RulesName, UserLevelIDs and ShareRulesIDs, and all three dates at their
            // default, the list becomes
            // "RulesID,F_Money,F_Qty,Discount,Order_Value,IsNet,IsExt,IsSPDesc,IsAdd,IsAllDiscount,Enabled":
            // 11 columns, with 11 matching @ names in Values.
            sql += " (" + sqlFields + ")";
            sql += " Values (" + sqlValues + ")";

            SqlCommand cmd = new SqlCommand(sql);
            // ParameterElse adds parameters under the same conditions used above. If a column
            // check here changes, the matching check there must change too, or a placeholder in
            // Values will have no parameter.
            cmd = ParameterElse(cmd, sp_rules_obj);

            // Any exception from opening the connection or running the command is caught and
            // turned into a false result. The exception itself is not kept or rethrown.
            try
            {
                SqlConn sqlconn = new SqlConn(Config.getDBString());
				sqlconn.sqlUpdate(cmd);
            }
            catch
            {
                isok = false;
            }
            return isok;
        }
        /// <summary>
        /// Identical to the Insert above except for the optional table hint. Column selection,
        /// parameter binding and error handling follow the same steps.
        /// </summary>
        public static bool Insert(Selnotec.SalePromotion.Datas.DataLayer.DataClasses.SP_Rules sp_rules_obj,bool isRowlock)
        {
            bool isok = true;
            string sql = "Insert Into SP_Rules ";
            if(isRowlock)
            {
                // The hint goes straight after the table name. The text then reads "Insert Into
                // SP_Rules  WITH (ROWLOCK) (columns) Values (...)".
                sql += " WITH (ROWLOCK)";
            }
			string sqlFields="";
			string sqlValues="";

			// The column-selection blocks from here on repeat the other Insert's in the same
			// order. Both must stay in step with ParameterElse.
			if(sqlFields!="")
			{
				sqlFields+= ",RulesID";
				sqlValues+= ",@RulesID";
			}
			else
			{
				sqlFields=  "RulesID";
				sqlValues=  "@RulesID";
			}
			if(sp_rules_obj.RulesName!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",RulesName";
					sqlValues+= ",@RulesName";
				}
				else
				{
					sqlFields=  "RulesName";
					sqlValues=  "@RulesName";
				}
			}
			if(sqlFields!="")
			{
				sqlFields+= ",F_Money";
				sqlValues+= ",@F_Money";
			}
			else
			{
				sqlFields=  "F_Money";
				sqlValues=  "@F_Money";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",F_Qty";
				sqlValues+= ",@F_Qty";
			}
			else
			{
				sqlFields=  "F_Qty";
				sqlValues=  "@F_Qty";
			}
			if(sp_rules_obj.UserLevelIDs!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",UserLevelIDs";
					sqlValues+= ",@UserLevelIDs";
				}
				else
				{
					sqlFields=  "UserLevelIDs";
					sqlValues=  "@UserLevelIDs";
				}
			}
			if(sp_rules_obj.ShareRulesIDs!=null)
			{
				if(sqlFields!="")
				{
					sqlFields+= ",ShareRulesIDs";
					sqlValues+= ",@ShareRulesIDs";
				}
				else
				{
					sqlFields=  "ShareRulesIDs";
					sqlValues=  "@ShareRulesIDs";
				}
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Discount";
				sqlValues+= ",@Discount";
			}
			else
			{
				sqlFields=  "Discount";
				sqlValues=  "@Discount";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Order_Value";
				sqlValues+= ",@Order_Value";
			}
			else
			{
				sqlFields=  "Order_Value";
				sqlValues=  "@Order_Value";
			}
			if(sp_rules_obj.B_Date>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",B_Date";
					sqlValues+= ",@B_Date";
				}
				else
				{
					sqlFields=  "B_Date";
					sqlValues=  "@B_Date";
				}
			}
			if(sp_rules_obj.E_Date>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",E_Date";
					sqlValues+= ",@E_Date";
				}
				else
				{
					sqlFields=  "E_Date";
					sqlValues=  "@E_Date";
				}
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsNet";
				sqlValues+= ",@IsNet";
			}
			else
			{
				sqlFields=  "IsNet";
				sqlValues=  "@IsNet";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsExt";
				sqlValues+= ",@IsExt";
			}
			else
			{
				sqlFields=  "IsExt";
				sqlValues=  "@IsExt";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsSPDesc";
				sqlValues+= ",@IsSPDesc";
			}
			else
			{
				sqlFields=  "IsSPDesc";
				sqlValues=  "@IsSPDesc";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsAdd";
				sqlValues+= ",@IsAdd";
			}
			else
			{
				sqlFields=  "IsAdd";
				sqlValues=  "@IsAdd";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",IsAllDiscount";
				sqlValues+= ",@IsAllDiscount";
			}
			else
			{
				sqlFields=  "IsAllDiscount";
				sqlValues=  "@IsAllDiscount";
			}
			if(sqlFields!="")
			{
				sqlFields+= ",Enabled";
				sqlValues+= ",@Enabled";
			}
			else
			{
				sqlFields=  "Enabled";
				sqlValues=  "@Enabled";
			}
			if(sp_rules_obj.PostDate>new DateTime(1753,1,2))
			{
				if(sqlFields!="")
				{
					sqlFields+= ",PostDate";
					sqlValues+= ",@PostDate";
				}
				else
				{
					sqlFields=  "PostDate";
					sqlValues=  "@PostDate";
				}
			}


            sql += " (" + sqlFields + ")";
            sql += " Values (" + sqlValues + ")";

            SqlCommand cmd = new SqlCommand(sql);
            cmd = ParameterElse(cmd, sp_rules_obj);

            try
            {
                SqlConn sqlconn = new SqlConn(Config.getDBString());
				sqlconn.sqlUpdate(cmd);
            }
            catch
            {
                isok = false;
            }
            return isok;
        }
        #endregion

        #region Update_
        /// <summary>
        /// Builds an UPDATE keyed on RulesID that sets every always-present column plus the
        /// optional ones that pass their checks. The command is run without catching errors, and
        /// the int from sqlUpdate is returned.
        /// </summary>
        public static int Update(Selnotec.SalePromotion.Datas.DataLayer.DataClasses.SP_Rules sp_rules_obj)
        {
            string sqlSet = "";
            string sqlWhere = "";
			SqlCommand cmd = new SqlCommand();
			// RulesID is only matched in the WHERE clause and never assigned in SET, so the key of
			// the row cannot be changed through this method.
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType=SqlDbType.Int;

			// sqlWhere is empty here, so the condition is exactly "RulesID=@RulesID".
			if(sqlWhere!="")
			{
				sqlWhere+= " and RulesID=@RulesID";
			}
			else
			{
				sqlWhere=  "RulesID=@RulesID";
			}

			// A null RulesName leaves the stored name as it is, because no SET entry is added. The
			// same holds for the other null-checked strings.
			if(sp_rules_obj.RulesName!=null)
			{
				cmd.Parameters.AddWithValue("@RulesName",sp_rules_obj.RulesName);
				cmd.Parameters["@RulesName"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",RulesName=@RulesName";
				}
				else
				{
					sqlSet=  "RulesName=@RulesName";
				}
			}
			// F_Money is added without a condition, so sqlSet is never empty when the statement is
			// built. Later blocks therefore always take the comma branch.
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=SqlDbType.Float;

			if(sqlSet!="")
			{
				sqlSet+= ",F_Money=@F_Money";
			}
			else
			{
				sqlSet=  "F_Money=@F_Money";
			}
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",F_Qty=@F_Qty";
			}
			else
			{
				sqlSet=  "F_Qty=@F_Qty";
			}
			if(sp_rules_obj.UserLevelIDs!=null)
			{
				cmd.Parameters.AddWithValue("@UserLevelIDs",sp_rules_obj.UserLevelIDs);
				cmd.Parameters["@UserLevelIDs"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",UserLevelIDs=@UserLevelIDs";
				}
				else
				{
					sqlSet=  "UserLevelIDs=@UserLevelIDs";
				}
			}
			if(sp_rules_obj.ShareRulesIDs!=null)
			{
				cmd.Parameters.AddWithValue("@ShareRulesIDs",sp_rules_obj.ShareRulesIDs);
				cmd.Parameters["@ShareRulesIDs"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",ShareRulesIDs=@ShareRulesIDs";
				}
				else
				{
					sqlSet=  "ShareRulesIDs=@ShareRulesIDs";
				}
			}
			cmd.Parameters.AddWithValue("@Discount",sp_rules_obj.Discount);
			cmd.Parameters["@Discount"].SqlDbType=SqlDbType.Float;

			if(sqlSet!="")
			{
				sqlSet+= ",Discount=@Discount";
			}
			else
			{
				sqlSet=  "Discount=@Discount";
			}
			cmd.Parameters.AddWithValue("@Order_Value",sp_rules_obj.Order_Value);
			cmd.Parameters["@Order_Value"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",Order_Value=@Order_Value";
			}
			else
			{
				sqlSet=  "Order_Value=@Order_Value";
			}
			// A date only overwrites the stored value when it is later than 2 January 1753. A
			// default DateTime leaves the stored column unchanged.
			if(sp_rules_obj.B_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@B_Date",sp_rules_obj.B_Date);
				cmd.Parameters["@B_Date"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",B_Date=@B_Date";
				}
				else
				{
					sqlSet=  "B_Date=@B_Date";
				}
			}
			if(sp_rules_obj.E_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@E_Date",sp_rules_obj.E_Date);
				cmd.Parameters["@E_Date"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",E_Date=@E_Date";
				}
				else
				{
					sqlSet=  "E_Date=@E_Date";
				}
			}
			// IsNet and IsAllDiscount are bound as Int, while IsExt, IsSPDesc, IsAdd and Enabled
			// are bound as Bit. This follows the types set in each block.
			cmd.Parameters.AddWithValue("@IsNet",sp_rules_obj.IsNet);
			cmd.Parameters["@IsNet"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",IsNet=@IsNet";
			}
			else
			{
				sqlSet=  "IsNet=@IsNet";
			}
			cmd.Parameters.AddWithValue("@IsExt",sp_rules_obj.IsExt);
			cmd.Parameters["@IsExt"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsExt=@IsExt";
			}
			else
			{
				sqlSet=  "IsExt=@IsExt";
			}
			cmd.Parameters.AddWithValue("@IsSPDesc",sp_rules_obj.IsSPDesc);
			cmd.Parameters["@IsSPDesc"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsSPDesc=@IsSPDesc";
			}
			else
			{
				sqlSet=  "IsSPDesc=@IsSPDesc";
			}
			cmd.Parameters.AddWithValue("@IsAdd",sp_rules_obj.IsAdd);
			cmd.Parameters["@IsAdd"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsAdd=@IsAdd";
			}
			else
			{
				sqlSet=  "IsAdd=@IsAdd";
			}
			cmd.Parameters.AddWithValue("@IsAllDiscount",sp_rules_obj.IsAllDiscount);
			cmd.Parameters["@IsAllDiscount"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",IsAllDiscount=@IsAllDiscount";
			}
			else
			{
				sqlSet=  "IsAllDiscount=@IsAllDiscount";
			}
			cmd.Parameters.AddWithValue("@Enabled",sp_rules_obj.Enabled);
			cmd.Parameters["@Enabled"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",Enabled=@Enabled";
			}
			else
			{
				sqlSet=  "Enabled=@Enabled";
			}
			if(sp_rules_obj.PostDate>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@PostDate",sp_rules_obj.PostDate);
				cmd.Parameters["@PostDate"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",PostDate=@PostDate";
				}
				else
				{
					sqlSet=  "PostDate=@PostDate";
				}
			}
			// With every optional field skipped, the text is "Update SP_Rules Set
			// F_Money=@F_Money,F_Qty=@F_Qty,Discount=@Discount,...,Enabled=@Enabled Where
			// RulesID=@RulesID".
			cmd.CommandText="Update SP_Rules Set "+sqlSet+" Where "+sqlWhere;
			SqlConn sqlconn=new SqlConn(Config.getDBString());
            // Unlike Insert, this method has no try/catch, so a failure reaches the caller as an
            // exception.
            return sqlconn.sqlUpdate(cmd);
        }
        /// <summary>
        /// The same SET and WHERE building as the Update above, with an optional row-lock table
        /// hint placed after the table name.
        /// </summary>
        public static int Update(Selnotec.SalePromotion.Datas.DataLayer.DataClasses.SP_Rules sp_rules_obj, bool isRowlock)
        {
            string sqlSet = "";
            string sqlWhere = "";
			SqlCommand cmd = new SqlCommand();
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType=SqlDbType.Int;

			if(sqlWhere!="")
			{
				sqlWhere+= " and RulesID=@RulesID";
			}
			else
			{
				sqlWhere=  "RulesID=@RulesID";
			}

			if(sp_rules_obj.RulesName!=null)
			{
				cmd.Parameters.AddWithValue("@RulesName",sp_rules_obj.RulesName);
				cmd.Parameters["@RulesName"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",RulesName=@RulesName";
				}
				else
				{
					sqlSet=  "RulesName=@RulesName";
				}
			}
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=SqlDbType.Float;

			if(sqlSet!="")
			{
				sqlSet+= ",F_Money=@F_Money";
			}
			else
			{
				sqlSet=  "F_Money=@F_Money";
			}
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",F_Qty=@F_Qty";
			}
			else
			{
				sqlSet=  "F_Qty=@F_Qty";
			}
			if(sp_rules_obj.UserLevelIDs!=null)
			{
				cmd.Parameters.AddWithValue("@UserLevelIDs",sp_rules_obj.UserLevelIDs);
				cmd.Parameters["@UserLevelIDs"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",UserLevelIDs=@UserLevelIDs";
				}
				else
				{
					sqlSet=  "UserLevelIDs=@UserLevelIDs";
				}
			}
			if(sp_rules_obj.ShareRulesIDs!=null)
			{
				cmd.Parameters.AddWithValue("@ShareRulesIDs",sp_rules_obj.ShareRulesIDs);
				cmd.Parameters["@ShareRulesIDs"].SqlDbType=SqlDbType.NVarChar;

				if(sqlSet!="")
				{
					sqlSet+= ",ShareRulesIDs=@ShareRulesIDs";
				}
				else
				{
					sqlSet=  "ShareRulesIDs=@ShareRulesIDs";
				}
			}
			cmd.Parameters.AddWithValue("@Discount",sp_rules_obj.Discount);
			cmd.Parameters["@Discount"].SqlDbType=SqlDbType.Float;

			if(sqlSet!="")
			{
				sqlSet+= ",Discount=@Discount";
			}
			else
			{
				sqlSet=  "Discount=@Discount";
			}
			cmd.Parameters.AddWithValue("@Order_Value",sp_rules_obj.Order_Value);
			cmd.Parameters["@Order_Value"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",Order_Value=@Order_Value";
			}
			else
			{
				sqlSet=  "Order_Value=@Order_Value";
			}
			if(sp_rules_obj.B_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@B_Date",sp_rules_obj.B_Date);
				cmd.Parameters["@B_Date"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",B_Date=@B_Date";
				}
				else
				{
					sqlSet=  "B_Date=@B_Date";
				}
			}
			if(sp_rules_obj.E_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@E_Date",sp_rules_obj.E_Date);
				cmd.Parameters["@E_Date"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",E_Date=@E_Date";
				}
				else
				{
					sqlSet=  "E_Date=@E_Date";
				}
			}
			cmd.Parameters.AddWithValue("@IsNet",sp_rules_obj.IsNet);
			cmd.Parameters["@IsNet"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",IsNet=@IsNet";
			}
			else
			{
				sqlSet=  "IsNet=@IsNet";
			}
			cmd.Parameters.AddWithValue("@IsExt",sp_rules_obj.IsExt);
			cmd.Parameters["@IsExt"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsExt=@IsExt";
			}
			else
			{
				sqlSet=  "IsExt=@IsExt";
			}
			cmd.Parameters.AddWithValue("@IsSPDesc",sp_rules_obj.IsSPDesc);
			cmd.Parameters["@IsSPDesc"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsSPDesc=@IsSPDesc";
			}
			else
			{
				sqlSet=  "IsSPDesc=@IsSPDesc";
			}
			cmd.Parameters.AddWithValue("@IsAdd",sp_rules_obj.IsAdd);
			cmd.Parameters["@IsAdd"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",IsAdd=@IsAdd";
			}
			else
			{
				sqlSet=  "IsAdd=@IsAdd";
			}
			cmd.Parameters.AddWithValue("@IsAllDiscount",sp_rules_obj.IsAllDiscount);
			cmd.Parameters["@IsAllDiscount"].SqlDbType=SqlDbType.Int;

			if(sqlSet!="")
			{
				sqlSet+= ",IsAllDiscount=@IsAllDiscount";
			}
			else
			{
				sqlSet=  "IsAllDiscount=@IsAllDiscount";
			}
			cmd.Parameters.AddWithValue("@Enabled",sp_rules_obj.Enabled);
			cmd.Parameters["@Enabled"].SqlDbType=SqlDbType.Bit;

			if(sqlSet!="")
			{
				sqlSet+= ",Enabled=@Enabled";
			}
			else
			{
				sqlSet=  "Enabled=@Enabled";
			}
			if(sp_rules_obj.PostDate>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@PostDate",sp_rules_obj.PostDate);
				cmd.Parameters["@PostDate"].SqlDbType=SqlDbType.DateTime;

				if(sqlSet!="")
				{
					sqlSet+= ",PostDate=@PostDate";
				}
				else
				{
					sqlSet=  "PostDate=@PostDate";
				}
			}
			// Only the command text differs between the two branches. The parameters built above
			// are shared by both.
			if(isRowlock)
			{
				cmd.CommandText="Update SP_Rules With(rowlock) Set "+sqlSet+" Where "+sqlWhere;
			}
			else
			{
				cmd.CommandText="Update SP_Rules Set "+sqlSet+" Where "+sqlWhere;
			}
			SqlConn sqlconn=new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(cmd);

        }
        /// <summary>
        /// The caller supplies raw SET and WHERE text, which is concatenated as given and run with
        /// no parameters attached.
        /// </summary>
        public static int Update(string sqlSet, string sqlWhere)
        {
            string cmdString = "Update SP_Rules Set " + sqlSet + " Where " + sqlWhere;
            SqlConn sqlconn = new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(cmdString);
        }
        /// <summary>
        /// Runs caller-written SET and WHERE text while taking its parameter values from another
        /// command. The caller's command serves only as a container for values.
        /// </summary>
        public static int Update(string sqlSet, SqlCommand setParameters, string sqlWhere)
        {
            string cmdString = "Update SP_Rules Set " + sqlSet + " Where " + sqlWhere;
            SqlCommand cmd = new SqlCommand(cmdString);
            // Each parameter is rebuilt from its name, type, size and value instead of being
            // moved. A SqlParameter already held by one command's collection cannot be added to
            // another's, and setParameters keeps its own parameters unchanged.
            for (int i = 0; i < setParameters.Parameters.Count; i++)
            {
                cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
                cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value;
            }
            SqlConn sqlconn = new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(cmd);
        }
        /// <summary>
        /// The raw-text update with an optional WITH (ROWLOCK) hint. With isRowlock false, it
        /// produces the same text as Update(sqlSet, sqlWhere).
        /// </summary>
        public static int Update_Row(string sqlSet, string sqlWhere, bool isRowlock)
        {
            string cmdString = "";
            if (isRowlock)
            {
                cmdString = "Update SP_Rules WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                cmdString = "Update SP_Rules Set " + sqlSet + " Where " + sqlWhere;
            }
            SqlConn sqlconn = new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(cmdString);
        }
        /// <summary>
        /// Combines the row-lock choice with the parameter copy used by the three-argument Update.
        /// The copy loop runs the same way for both kinds of command text.
        /// </summary>
        public static int Update_Row(string sqlSet, SqlCommand setParameters, string sqlWhere, bool isRowlock)
        {
            string cmdString = "";
            SqlCommand cmd;
            if (isRowlock)
            {
                cmdString = "Update SP_Rules WITH (ROWLOCK) Set " + sqlSet + " Where " + sqlWhere;
            }
            else
            {
                cmdString = "Update SP_Rules Set " + sqlSet + " Where " + sqlWhere;
            }
            cmd = new SqlCommand(cmdString);
            for (int i = 0; i < setParameters.Parameters.Count; i++)
            {
                cmd.Parameters.Add(setParameters.Parameters[i].ParameterName, setParameters.Parameters[i].SqlDbType, setParameters.Parameters[i].Size);
                cmd.Parameters[setParameters.Parameters[i].ParameterName].Value = setParameters.Parameters[i].Value;
            }
            SqlConn sqlconn = new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(cmd);
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the rows that match the caller's WHERE text and returns the int from sqlUpdate.
        /// The condition is appended as given.
        /// </summary>
        public static int Delete(string sqlWhere)
        {
            string sql = "Delete SP_Rules Where " + sqlWhere;
            SqlConn sqlconn = new SqlConn(Config.getDBString());
            return sqlconn.sqlUpdate(sql);
        }
        #endregion

        /// <summary>
        /// Adds one typed parameter per column that Insert would include, skipping null strings and
        /// dates not later than 2 January 1753. It changes the command passed in and also returns
        /// that same command.
        /// </summary>
        public static SqlCommand ParameterElse(SqlCommand cmd, Selnotec.SalePromotion.Datas.DataLayer.DataClasses.SP_Rules sp_rules_obj)
        {

			// AddWithValue first infers a type from the value, and the next line then sets the SQL
			// type explicitly. Each field below repeats this pattern.
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType=SqlDbType.Int;
			if(sp_rules_obj.RulesName!=null)
			{
				cmd.Parameters.AddWithValue("@RulesName",sp_rules_obj.RulesName);
				cmd.Parameters["@RulesName"].SqlDbType=SqlDbType.NVarChar;
			}
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=SqlDbType.Float;
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=SqlDbType.Int;
			if(sp_rules_obj.UserLevelIDs!=null)
			{
				cmd.Parameters.AddWithValue("@UserLevelIDs",sp_rules_obj.UserLevelIDs);
				cmd.Parameters["@UserLevelIDs"].SqlDbType=SqlDbType.NVarChar;
			}
			if(sp_rules_obj.ShareRulesIDs!=null)
			{
				cmd.Parameters.AddWithValue("@ShareRulesIDs",sp_rules_obj.ShareRulesIDs);
				cmd.Parameters["@ShareRulesIDs"].SqlDbType=SqlDbType.NVarChar;
			}
			cmd.Parameters.AddWithValue("@Discount",sp_rules_obj.Discount);
			cmd.Parameters["@Discount"].SqlDbType=SqlDbType.Float;
			cmd.Parameters.AddWithValue("@Order_Value",sp_rules_obj.Order_Value);
			cmd.Parameters["@Order_Value"].SqlDbType=SqlDbType.Int;
			// These date checks must stay identical to Insert's. Otherwise the statement could
			// name @B_Date with no such parameter, or carry a parameter it never uses.
			if(sp_rules_obj.B_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@B_Date",sp_rules_obj.B_Date);
				cmd.Parameters["@B_Date"].SqlDbType=SqlDbType.DateTime;
			}
			if(sp_rules_obj.E_Date>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@E_Date",sp_rules_obj.E_Date);
				cmd.Parameters["@E_Date"].SqlDbType=SqlDbType.DateTime;
			}
			cmd.Parameters.AddWithValue("@IsNet",sp_rules_obj.IsNet);
			cmd.Parameters["@IsNet"].SqlDbType=SqlDbType.Int;
			cmd.Parameters.AddWithValue("@IsExt",sp_rules_obj.IsExt);
			cmd.Parameters["@IsExt"].SqlDbType=SqlDbType.Bit;
			cmd.Parameters.AddWithValue("@IsSPDesc",sp_rules_obj.IsSPDesc);
			cmd.Parameters["@IsSPDesc"].SqlDbType=SqlDbType.Bit;
			cmd.Parameters.AddWithValue("@IsAdd",sp_rules_obj.IsAdd);
			cmd.Parameters["@IsAdd"].SqlDbType=SqlDbType.Bit;
			cmd.Parameters.AddWithValue("@IsAllDiscount",sp_rules_obj.IsAllDiscount);
			cmd.Parameters["@IsAllDiscount"].SqlDbType=SqlDbType.Int;
			cmd.Parameters.AddWithValue("@Enabled",sp_rules_obj.Enabled);
			cmd.Parameters["@Enabled"].SqlDbType=SqlDbType.Bit;
			if(sp_rules_obj.PostDate>new DateTime(1753,1,2))
			{
				cmd.Parameters.AddWithValue("@PostDate",sp_rules_obj.PostDate);
				cmd.Parameters["@PostDate"].SqlDbType=SqlDbType.DateTime;
			}


            // The returned reference is the command received. Insert reassigns its variable to it,
            // and that has the same effect as using the original.
            return cmd;
        }
    }
}
