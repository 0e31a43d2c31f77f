/*
 * Turns one DataRow of promotion rule data into an SP_Rules object whose public fields mirror the
 * row's columns. RulesID is converted without a DBNull check, so a DBNull there makes
 * Convert.ToInt32 throw. Every other column is read only when it is not DBNull, and otherwise
 * keeps the field default: null, 0, false or DateTime.MinValue. A column missing from the table
 * makes the DataRow indexer throw.
 */
using System;
using System.Data;


namespace Selnotec.SalePromotion.Datas.DataLayer.DataClasses
{
    /// <summary>
    /// ORM数据对象，自动生成，修改无效
    /// </summary>
	[Serializable]
	public class SP_Rules
	{
		public SP_Rules() { }
		public SP_Rules(DataRow dr)
		{
			RulesID = Convert.ToInt32(dr["RulesID"]);
			if(!(dr["RulesName"] is System.DBNull))
				RulesName = Convert.ToString(dr["RulesName"]);
			if(!(dr["F_Money"] is System.DBNull))
				F_Money = Convert.ToSingle(dr["F_Money"]);
			if(!(dr["F_Qty"] is System.DBNull))
				F_Qty = Convert.ToInt32(dr["F_Qty"]);
			if(!(dr["UserLevelIDs"] is System.DBNull))
				UserLevelIDs = Convert.ToString(dr["UserLevelIDs"]);
			if(!(dr["ShareRulesIDs"] is System.DBNull))
				ShareRulesIDs = Convert.ToString(dr["ShareRulesIDs"]);
			if(!(dr["Discount"] is System.DBNull))
				Discount = Convert.ToSingle(dr["Discount"]);
			if(!(dr["Order_Value"] is System.DBNull))
				Order_Value = Convert.ToInt32(dr["Order_Value"]);
			if(!(dr["B_Date"] is System.DBNull))
				B_Date = Convert.ToDateTime(dr["B_Date"]);
			if(!(dr["E_Date"] is System.DBNull))
				E_Date = Convert.ToDateTime(dr["E_Date"]);
			if(!(dr["IsNet"] is System.DBNull))
				IsNet = Convert.ToInt32(dr["IsNet"]);
			// SP_Main reads these flags by comparing them with 1. IsExt adds the P2 totals to the
			// P1 totals. IsAdd allows more than one gift set. IsSPDesc removes the matched
			// products before later rules are checked.
			if(!(dr["IsExt"] is System.DBNull))
				IsExt = Convert.ToInt32(dr["IsExt"]);
			if(!(dr["IsSPDesc"] is System.DBNull))
				IsSPDesc = Convert.ToInt32(dr["IsSPDesc"]);
			if(!(dr["IsAdd"] is System.DBNull))
				IsAdd = Convert.ToInt32(dr["IsAdd"]);
			if(!(dr["IsAllDiscount"] is System.DBNull))
				IsAllDiscount = Convert.ToInt32(dr["IsAllDiscount"]);
			if(!(dr["Enabled"] is System.DBNull))
				Enabled = Convert.ToInt32(dr["Enabled"]);
			// IsOptional is the only flag converted to a bool; every other flag is an integer.
			if(!(dr["IsOptional"] is System.DBNull))
				IsOptional = Convert.ToBoolean(dr["IsOptional"]);
			if(!(dr["PostDate"] is System.DBNull))
				PostDate = Convert.ToDateTime(dr["PostDate"]);
		}
		// 编号
		public int RulesID;
		// 优惠规则名称
		public string RulesName;
		// 优惠金额
		public float F_Money;
		// 优惠件数
		public int F_Qty;
		// 管理员会员等级
		public string UserLevelIDs;
		// 促销规则共享
		public string ShareRulesIDs;
		// 优惠折扣
		public float Discount;
		// 取值排序
		public int Order_Value;
		// 开始时间
		public DateTime B_Date;
		// 结束时间
		public DateTime E_Date;
		// 1
		public int IsNet;
		// 1
		public int IsExt;
		// 1表示降价，0表示
		public int IsSPDesc;
		// 1表示购买商品
		public int IsAdd;
		// 1表示全部商品
		public int IsAllDiscount;
		// 1启用
		public int Enabled;
		// 发布时间
		public DateTime PostDate;
		// true表示不作为
		public bool IsOptional;
	}
}
