/*
 * Calls the promotion-rule stored procedures and runs one parameterised lookup of product codes.
 * Each stored-procedure method builds a StoredProcedure SqlCommand, binds typed parameters, runs
 * it through SqlConns.ExecProcedures and closes the connection. It then returns the first table of
 * the DataSet found in obj[0]. A failure in either the call or the result unpacking is rethrown as
 * a plain Exception whose message names the procedure. GetProductCode instead turns a
 * comma-separated code list into numbered parameters for an IN query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Selnotec.PMethod.Sql;
using Selnotec.SalePromotion.Datas.Proc.Parameter;

namespace Selnotec.SalePromotion.Datas.Proc
{
	/// <summary>
	/// 这个类封装促销规则相关的存储过程
	/// </summary>
	public class Select
	{
		#region "Select_Product_Rules 根据商品编码获取商品及其以外适用的促销规则"
		///<summary>
		///调用Select_Product_Rules存储过程
		///抛出异常：存储过程调用失败
		///</summary>
		public static DataTable Select_Product_Rules(Select_Product_Rules asp)
		{
			DataTable dt=null;
			SqlCommand cmd=new SqlCommand("Select_Product_Rules");
			cmd.CommandType=CommandType.StoredProcedure;
			cmd=Select_Product_Rules_Parameter(asp,cmd);
			SqlConns sc=new SqlConns(Config.getDBString());
			object[] obj=null;
			try{
				// Any exception here is replaced by a new Exception carrying only a message, so
				// the original error details are not passed on.
				obj=sc.ExecProcedures(cmd);
			}catch{
				throw new Exception("调用存储过程出错:Select_Product_Rules");
			}

			sc.SqlClose();
			try{
				// obj[0] must be a DataSet with at least one table; a null result, a different
				// type or an empty DataSet all land in the second catch.
				DataSet ds=(DataSet)(obj[0]);
				dt=ds.Tables[0];
			}catch{
				throw new Exception("存储过程返回结果出错:Select_Product_Rules");
			}
			return dt;
		}
		private static SqlCommand Select_Product_Rules_Parameter(Select_Product_Rules parameter,SqlCommand cmd)
		{
			// ProductID is bound as VarChar with size 20.
			cmd.Parameters.Add("@ProductID",SqlDbType.VarChar,20);
			cmd.Parameters["@ProductID"].Value=parameter.ProductID;
			cmd.Parameters.Add("@FromNet",SqlDbType.Int);
			cmd.Parameters["@FromNet"].Value=parameter.FromNet;
			return cmd;
		}
		#endregion

		///<summary>
		///调用[Select_RulesList_By_SelectedProduct]存储过程
		///抛出异常：存储过程调用失败
		///</summary>
		public static DataTable Select_RulesList_By_SelectedProduct(Select_RulesList_By_SelectedProduct asp)
		{
			DataTable dt=null;
			SqlCommand cmd=new SqlCommand("Select_RulesList_By_SelectedProduct");
			cmd.CommandType=CommandType.StoredProcedure;
			cmd=Select_RulesList_By_SelectedProduct_Parameter(asp,cmd);
			SqlConns sc=new SqlConns(Config.getDBString());
			object[] obj=null;
			try{
				obj=sc.ExecProcedures(cmd);
			}catch{
				throw new Exception("调用存储过程出错:Select_RulesList_By_SelectedProduct");
			}

			sc.SqlClose();
			try{
				DataSet ds=(DataSet)(obj[0]);
				dt=ds.Tables[0];
			}catch{
				throw new Exception("存储过程返回结果出错:Select_RulesList_By_SelectedProduct");
			}
			return dt;
		}
		private static SqlCommand Select_RulesList_By_SelectedProduct_Parameter(Select_RulesList_By_SelectedProduct parameter,SqlCommand cmd)
		{
			cmd.Parameters.Add("@P1_Money",SqlDbType.Float);
			cmd.Parameters["@P1_Money"].Value=parameter.P1_Money;
			cmd.Parameters.Add("@P1_Qty",SqlDbType.Int);
			cmd.Parameters["@P1_Qty"].Value=parameter.P1_Qty;
			cmd.Parameters.Add("@P2_Money",SqlDbType.Float);
			cmd.Parameters["@P2_Money"].Value=parameter.P2_Money;
			cmd.Parameters.Add("@P2_Qty",SqlDbType.Int);
			cmd.Parameters["@P2_Qty"].Value=parameter.P2_Qty;
			cmd.Parameters.Add("@UserLevelID",SqlDbType.Int);
			cmd.Parameters["@UserLevelID"].Value=parameter.UserLevelID;
			cmd.Parameters.Add("@FromNet",SqlDbType.Int);
			cmd.Parameters["@FromNet"].Value=parameter.FromNet;
            // The order date is sent as text. A date on or before 1900-01-02, such as a default
            // DateTime, is sent as "", and a later one as DateTime.ToString() in the current
            // culture.
            cmd.Parameters.Add("@orderdate", SqlDbType.NVarChar);
            if (parameter.orderdate > new DateTime(1900, 1, 2))
            {
                cmd.Parameters["@orderdate"].Value = parameter.orderdate.ToString();
            }
            else {
                cmd.Parameters["@orderdate"].Value = "";
            }
            return cmd;
		}

		///<summary>
		///调用[SP_Select_Incl_Product]存储过程
		///抛出异常：存储过程调用失败
		///</summary>
		internal static DataTable Select_In_V3_1(int RulesID)
		{
			DataTable dt=null;
			// The procedure's parameter is named @RuleID, even though this method's argument is
			// RulesID.
			SqlCommand cmd=new SqlCommand("[SP_Select_Incl_Product]");
			cmd.CommandType=CommandType.StoredProcedure;
			cmd.Parameters.Add("@RuleID",SqlDbType.Int);
			cmd.Parameters["@RuleID"].Value=RulesID;
			SqlConns sc=new SqlConns(Config.getDBString());
			object[] obj=null;
			try{
				obj=sc.ExecProcedures(cmd);
			}catch{
				throw new Exception("调用存储过程出错:SP_Select_Incl_Product");
			}

			sc.SqlClose();
			try{
				DataSet ds=(DataSet)(obj[0]);
				dt=ds.Tables[0];
			}catch{
				throw new Exception("存储过程返回结果出错:SP_Select_Incl_Product");
			}
			return dt;
		}

		internal static DataTable GetProductCode(string clotheList)
		{
			if(string.IsNullOrEmpty(clotheList.Trim())){
				return null;
			}else{
				DataTable dt=null;
				string[] codes=clotheList.Split(',');
				SqlCommand cmd=new SqlCommand();
				string names="";
				for(int i=0;i<codes.Length;i++)
				{
					string code=codes[i].Trim();
					// The length check keeps a lone "'" from being passed to Substring with a
					// negative length.
					if(code.Length>=2 && code.StartsWith("'") && code.EndsWith("'")){
						code=code.Substring(1,code.Length-2).Replace("''","'");
					}
					string name="@ClothesCode"+i;
					cmd.Parameters.Add(name,SqlDbType.VarChar).Value=code;
					names=(names!="")?names+","+name:name;
				}
				cmd.CommandText="select ClothesCode,ProductCode from Clothes where ClothesCode in ("+names+")";
				// Fill opens and closes the connection itself, and the using block disposes it
				// afterwards.
				using(SqlConnection conn=new SqlConnection(Config.getDBString()))
				{
					cmd.Connection=conn;
					dt=new DataTable();
					new SqlDataAdapter(cmd).Fill(dt);
				}
				return dt;
			}
		}
	}
}
