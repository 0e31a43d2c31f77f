/*
 * Static data-access helpers for the SP_Rules_Incl_Product table. They cover paged reads through
 * Exec.Pagination_Currencys, plain SELECTs built from caller-supplied WHERE and ORDER BY text,
 * inserts and updates built from a DataClasses.SP_Rules_Incl_Product object, text-based updates
 * and deletes. Insert gets its parameters from ParameterElse, so the column list Insert writes and
 * the parameters ParameterElse binds must name the same fields; both include ProductID only when
 * it is not null. Each call opens its own SqlConn from Config.getDBString(), so no connection or
 * other state is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Selnotec.SqlProc;
using Selnotec.SqlProc.Parameter;
using Selnotec.PMethod;
using Selnotec.PMethod.Sql;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;

namespace Selnotec.SalePromotion.Datas.DataLayer.DBOper
{
	///<summary>
	///This class is SP_Rules_Incl_Product DataBaseOpre class
	///</summary>
	public class SP_Rules_Incl_Product
	{
		#region Select/Pagination
		/// <summary>
		/// Copies every argument into a Pagination_Currency object, runs it, then reads RecordCount
		/// back from that object, so the ref argument ends up holding whatever value the paging
		/// call left there rather than the value passed in.
		/// </summary>
		public static DataTable Select_(string TableName,string PKName,string Fields,string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
		{
			Pagination_Currency outParameter = new Pagination_Currency();
			outParameter.TableName=TableName;
			outParameter.Fields=Fields;
			outParameter.PKName=PKName;
			outParameter.sqlWhere =sqlWhere;
			outParameter.sqlSort =sqlSort;
			outParameter.IndexPage =IndexPage;
			outParameter.PageSize =PageSize;
			outParameter.RecordCount =RecordCount;
			DataTable dt=Exec.Pagination_Currencys(outParameter);
			RecordCount=outParameter.RecordCount;
			return dt;       
		}  
		/// <summary>
		/// Same as the overload above, but the table name is fixed to SP_Rules_Incl_Product.
		/// </summary>
		public static DataTable Select_(string PKName,string Fields,string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
		{
			Pagination_Currency outParameter = new Pagination_Currency();
			outParameter.TableName="SP_Rules_Incl_Product";
			outParameter.Fields=Fields;
			outParameter.PKName=PKName;
			outParameter.sqlWhere =sqlWhere;
			outParameter.sqlSort =sqlSort;
			outParameter.IndexPage =IndexPage;
			outParameter.PageSize =PageSize;
			outParameter.RecordCount =RecordCount;
			DataTable dt=Exec.Pagination_Currencys(outParameter);
			RecordCount=outParameter.RecordCount;
			return dt;       
		}  
        
		/// <summary>
		/// Uses "ID" as the key column and "*" as the field list, e.g.
		/// Select_("RulesID=3","",1,20,ref n) pages all columns of rows with RulesID 3, twenty per
		/// page.
		/// </summary>
		public static DataTable Select_(string sqlWhere,string sqlSort,int IndexPage,int PageSize,ref int RecordCount)
		{
			return Select_("ID","*",sqlWhere,sqlSort,IndexPage,PageSize,ref RecordCount);             
		}  
		/// <summary>
		/// Passes empty filter and sort strings, so every row is paged in the paging routine's
		/// default order.
		/// </summary>
		public static DataTable Select_(int IndexPage,int PageSize,ref int RecordCount)
		{
			return Select_("ID","*","","",IndexPage,PageSize,ref RecordCount);             
		}  
		#endregion

		#region Select
		/// <summary>
		/// The filter and sort text are appended exactly as given, and only when they are not "".
		/// For example, Select("RulesID=5","ProductID") runs "SELECT * FROM SP_Rules_Incl_Product
		/// WHERE RulesID=5 Order by ProductID", while Select("","") reads the whole table.
		/// </summary>
		public static DataTable Select(string sqlWhere,string Sort)
		{
			DataTable dt=new DataTable();
			string cmdText="SELECT * FROM SP_Rules_Incl_Product";
			if( sqlWhere !=""){
				cmdText=cmdText+" WHERE "+sqlWhere;
			}
			if(Sort!=""){
				cmdText=cmdText+" Order by "+Sort;
			}
			dt=new SqlConn(Config.getDBString()).sqlExecute(cmdText);
			return dt;
		}
		public static DataTable Select(string sqlWhere)
		{
			return Select(sqlWhere,"");
		}  
		public static DataTable Select()
		{
			return Select("","");
		} 
		#endregion

		#region Insert
		public static bool Insert(DataClasses.SP_Rules_Incl_Product sp_rules_incl_product_obj)
		{
			bool isok=true;
			string cmdText="Insert Into SP_Rules_Incl_Product ";
			string sqlFields="";
			string sqlValues="";
			// sqlFields is still empty here, so the else branch always runs and RulesID becomes
			// the first column.
			if(sqlFields != ""){
				sqlFields=sqlFields+",RulesID";
				sqlValues=sqlValues+",@RulesID";
			}else{
				sqlFields="RulesID";
				sqlValues="@RulesID";
			}
			// This null test must match the one in ParameterElse, otherwise the text would name
			// @ProductID without a bound parameter, or the reverse.
			if(sp_rules_incl_product_obj.ProductID != null){
				if(sqlFields != ""){
					sqlFields=sqlFields+",ProductID";
					sqlValues=sqlValues+",@ProductID";
				}else{
					sqlFields="ProductID";
					sqlValues="@ProductID";
				}
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",F_Money";
				sqlValues=sqlValues+",@F_Money";
			}else{
				sqlFields="F_Money";
				sqlValues="@F_Money";
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",F_Qty";
				sqlValues=sqlValues+",@F_Qty";
			}else{
				sqlFields="F_Qty";
				sqlValues="@F_Qty";
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",IsAnd";
				sqlValues=sqlValues+",@IsAnd";
			}else{
				sqlFields="IsAnd";
				sqlValues="@IsAnd";
			}
			cmdText=cmdText+" ("+sqlFields+")";
			cmdText=cmdText+" Values ("+sqlValues+")";
			SqlCommand cmd=new SqlCommand(cmdText);
			// ParameterElse adds parameters whose names are the placeholders built above.
			cmd=ParameterElse(cmd,sp_rules_incl_product_obj);
			try{
				new SqlConn(Config.getDBString()).sqlUpdate(cmd);
			}catch{
				isok=false;
			}
        
			return isok;
		}
		/// <summary>
		/// Same as Insert, but puts a WITH (ROWLOCK) hint after the table name when isRowlock is
		/// true.
		/// </summary>
		public static bool Insert(DataClasses.SP_Rules_Incl_Product sp_rules_incl_product_obj, bool isRowlock)
		{
			bool isok=true;
			string cmdText="Insert Into SP_Rules_Incl_Product ";
			if(isRowlock){
				cmdText=cmdText+" WITH (ROWLOCK)";
			}
			string sqlFields="";
			string sqlValues="";
			if(sqlFields != ""){
				sqlFields=sqlFields+",RulesID";
				sqlValues=sqlValues+",@RulesID";
			}else{
				sqlFields="RulesID";
				sqlValues="@RulesID";
			}
			if(sp_rules_incl_product_obj.ProductID != null){
				if(sqlFields != ""){
					sqlFields=sqlFields+",ProductID";
					sqlValues=sqlValues+",@ProductID";
				}else{
					sqlFields="ProductID";
					sqlValues="@ProductID";
				}
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",F_Money";
				sqlValues=sqlValues+",@F_Money";
			}else{
				sqlFields="F_Money";
				sqlValues="@F_Money";
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",F_Qty";
				sqlValues=sqlValues+",@F_Qty";
			}else{
				sqlFields="F_Qty";
				sqlValues="@F_Qty";
			}
			if(sqlFields != ""){
				sqlFields=sqlFields+",IsAnd";
				sqlValues=sqlValues+",@IsAnd";
			}else{
				sqlFields="IsAnd";
				sqlValues="@IsAnd";
			}
			cmdText=cmdText+" ("+sqlFields+")";
			cmdText=cmdText+" Values ("+sqlValues+")";
			SqlCommand cmd=new SqlCommand(cmdText);
			cmd=ParameterElse(cmd,sp_rules_incl_product_obj);
			try{
				new SqlConn(Config.getDBString()).sqlUpdate(cmd);
			}catch{
				isok=false;
			}
        
			return isok;
		}
		#endregion

		#region Update
		public static int Update(DataClasses.SP_Rules_Incl_Product sp_rules_incl_product_obj)
		{
			string updateSql="";
			string whereSql="";
        
			SqlCommand cmd=new SqlCommand();
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_incl_product_obj.RulesID);
			// Setting SqlDbType after AddWithValue replaces the type that would otherwise be
			// inferred from the value.
			cmd.Parameters["@RulesID"].SqlDbType=System.Data.SqlDbType.Int;
			if(whereSql != ""){
				whereSql=whereSql+" and RulesID=@RulesID";
			}else{
				whereSql=whereSql+"RulesID=@RulesID";
			}
			// When ProductID is null, the filter matches on RulesID alone.
			if(sp_rules_incl_product_obj.ProductID != null){
				cmd.Parameters.AddWithValue("@ProductID",sp_rules_incl_product_obj.ProductID);
				cmd.Parameters["@ProductID"].SqlDbType=System.Data.SqlDbType.NVarChar;
				if(whereSql != ""){
					whereSql=whereSql+" and ProductID=@ProductID";
				}else{
					whereSql=whereSql+"ProductID=@ProductID";
				}
			}
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_incl_product_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=System.Data.SqlDbType.Float;
			if(updateSql != ""){
				updateSql=updateSql+",F_Money=@F_Money";
			}else{
				updateSql=updateSql+"F_Money=@F_Money";
			}
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_incl_product_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=System.Data.SqlDbType.Int;
			if(updateSql != ""){
				updateSql=updateSql+",F_Qty=@F_Qty";
			}else{
				updateSql=updateSql+"F_Qty=@F_Qty";
			}
			cmd.Parameters.AddWithValue("@IsAnd",sp_rules_incl_product_obj.IsAnd);
			cmd.Parameters["@IsAnd"].SqlDbType=System.Data.SqlDbType.Int;
			if(updateSql != ""){
				updateSql=updateSql+",IsAnd=@IsAnd";
			}else{
				updateSql=updateSql+"IsAnd=@IsAnd";
			}
			cmd.CommandText="Update SP_Rules_Incl_Product Set "+updateSql+" Where "+whereSql;
			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		/// <summary>
		/// Same matching and SET list as the overload above, with an optional rowlock hint.
		/// </summary>
		public static int Update(DataClasses.SP_Rules_Incl_Product sp_rules_incl_product_obj, bool isRowlock)
		{
			string updateSql="";
			string whereSql="";
        
			SqlCommand cmd=new SqlCommand();
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_incl_product_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType=System.Data.SqlDbType.Int;
			if(whereSql != ""){
				whereSql=whereSql+" and RulesID=@RulesID";
			}else{
				whereSql=whereSql+"RulesID=@RulesID";
			}
			if(sp_rules_incl_product_obj.ProductID != null){
				cmd.Parameters.AddWithValue("@ProductID",sp_rules_incl_product_obj.ProductID);
				cmd.Parameters["@ProductID"].SqlDbType=System.Data.SqlDbType.NVarChar;
				if(whereSql != ""){
					whereSql=whereSql+" and ProductID=@ProductID";
				}else{
					whereSql=whereSql+"ProductID=@ProductID";
				}
			}
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_incl_product_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=System.Data.SqlDbType.Float;
			if(updateSql != ""){
				updateSql=updateSql+",F_Money=@F_Money";
			}else{
				updateSql=updateSql+"F_Money=@F_Money";
			}
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_incl_product_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=System.Data.SqlDbType.Int;
			if(updateSql != ""){
				updateSql=updateSql+",F_Qty=@F_Qty";
			}else{
				updateSql=updateSql+"F_Qty=@F_Qty";
			}
			cmd.Parameters.AddWithValue("@IsAnd",sp_rules_incl_product_obj.IsAnd);
			cmd.Parameters["@IsAnd"].SqlDbType=System.Data.SqlDbType.Int;
			if(updateSql != ""){
				updateSql=updateSql+",IsAnd=@IsAnd";
			}else{
				updateSql=updateSql+"IsAnd=@IsAnd";
			}
				// The hint goes between the table name and Set, as SQL Server's table-hint syntax
				// requires.
				if(isRowlock){
					cmd.CommandText="Update SP_Rules_Incl_Product With(rowlock) Set "+updateSql+" Where "+whereSql;
				}else{
					cmd.CommandText="Update SP_Rules_Incl_Product Set "+updateSql+" Where "+whereSql;
				}
			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		/// <summary>
		/// Both fragments are inserted verbatim and no parameters are bound, so the text must be
		/// complete SQL, e.g. Update("IsAnd=1","RulesID=4").
		/// </summary>
		public static int Update(string sqlSet,string sqlWhere)
		{
			string cmdText="Update SP_Rules_Incl_Product Set "+sqlSet+" Where "+sqlWhere;
			return new SqlConn(Config.getDBString()).sqlUpdate(cmdText);
		}
		/// <summary>
		/// Only the parameters of setParameters are used, not its CommandText. Each one is copied
		/// by name, type, size and value into a new SqlParameter, because a SqlParameter that
		/// already belongs to one command's collection cannot be added to another.
		/// </summary>
		public static int Update(string sqlSet,SqlCommand setParameters,string sqlWhere)
		{
			string cmdText="Update SP_Rules_Incl_Product Set "+sqlSet+" Where "+sqlWhere;
			SqlCommand cmd=new SqlCommand(cmdText);
			for(int i=0;i<setParameters.Parameters.Count;i++)
			{
				cmd.Parameters.Add(setParameters.Parameters[i].ParameterName,setParameters.Parameters[i].SqlDbType,setParameters.Parameters[i].Size);
				cmd.Parameters[setParameters.Parameters[i].ParameterName].Value=setParameters.Parameters[i].Value;
			}
			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		/// <summary>
		/// Same as the text-only Update, with WITH (ROWLOCK) added when isRowlock is true.
		/// </summary>
		public static int Update_Row(string sqlSet,string sqlWhere,bool isRowlock)
		{
			string cmdText="";
			if(isRowlock){
				cmdText="Update SP_Rules_Incl_Product WITH (ROWLOCK) Set "+sqlSet+" Where "+sqlWhere;
			}else{
				cmdText="Update SP_Rules_Incl_Product Set "+sqlSet+" Where "+sqlWhere;
			}
			return new SqlConn(Config.getDBString()).sqlUpdate(cmdText);
		}
		/// <summary>
		/// Combines the parameter copying of the parameterised Update with the optional rowlock
		/// hint.
		/// </summary>
		public static int Update_Row(string sqlSet,SqlCommand setParameters,string sqlWhere,bool isRowlock)
		{
			string cmdText="";
			if(isRowlock){
				cmdText="Update SP_Rules_Incl_Product WITH (ROWLOCK) Set "+sqlSet+" Where "+sqlWhere;
			}else{
				cmdText="Update SP_Rules_Incl_Product Set "+sqlSet+" Where "+sqlWhere;
			}
			SqlCommand cmd=new SqlCommand(cmdText);
			for(int i=0;i<setParameters.Parameters.Count;i++)
			{
				cmd.Parameters.Add(setParameters.Parameters[i].ParameterName,setParameters.Parameters[i].SqlDbType,setParameters.Parameters[i].Size);
				cmd.Parameters[setParameters.Parameters[i].ParameterName].Value=setParameters.Parameters[i].Value;
			}
			return new SqlConn(Config.getDBString()).sqlUpdate(cmd);
		}
		#endregion

		#region Delete
        /// <summary>
        /// The caller's condition follows "Where" unchanged; the result is the int from sqlUpdate.
        /// </summary>
        public static Int32 Delete(string sqlWhere)
        {
            string cmdText = "Delete SP_Rules_Incl_Product Where " + sqlWhere;
            return new SqlConn(Config.getDBString()).sqlUpdate(cmdText);
        }
		#endregion

		#region ParameterElse
		/// <summary>
		/// Binds the parameters that Insert's column list refers to and returns the same command
		/// object. RulesID, F_Qty and IsAnd are typed Int, F_Money is typed Float, and ProductID is
		/// typed NVarChar and added only when it is not null.
		/// </summary>
		public static SqlCommand ParameterElse(SqlCommand cmd,DataClasses.SP_Rules_Incl_Product sp_rules_incl_product_obj)
		{
			cmd.Parameters.AddWithValue("@RulesID",sp_rules_incl_product_obj.RulesID);
			cmd.Parameters["@RulesID"].SqlDbType=System.Data.SqlDbType.Int;
			if(sp_rules_incl_product_obj.ProductID != null){
				cmd.Parameters.AddWithValue("@ProductID",sp_rules_incl_product_obj.ProductID);
				cmd.Parameters["@ProductID"].SqlDbType=System.Data.SqlDbType.NVarChar;
			}
			cmd.Parameters.AddWithValue("@F_Money",sp_rules_incl_product_obj.F_Money);
			cmd.Parameters["@F_Money"].SqlDbType=System.Data.SqlDbType.Float;
			cmd.Parameters.AddWithValue("@F_Qty",sp_rules_incl_product_obj.F_Qty);
			cmd.Parameters["@F_Qty"].SqlDbType=System.Data.SqlDbType.Int;
			cmd.Parameters.AddWithValue("@IsAnd",sp_rules_incl_product_obj.IsAnd);
			cmd.Parameters["@IsAnd"].SqlDbType=System.Data.SqlDbType.Int;
			return cmd;
		}
		#endregion
	}
}
