/*
 * Maps one DataRow of gift definition data into an SP_Rules_Largess object. RulesID, GroupInt and
 * ProductID are read without a DBNull check. ProductDesc, Qty and Price keep their field defaults
 * when the column is DBNull.
 */
using System;
using System.Data;


namespace Selnotec.SalePromotion.Datas.DataLayer.DataClasses
{
    /// <summary>
    /// ORM数据对象，自动生成，修改无效
    /// </summary>
	[Serializable]
	public class SP_Rules_Largess
	{
		public SP_Rules_Largess() { }
		public SP_Rules_Largess(DataRow dr)
		{
			RulesID = Convert.ToInt32(dr["RulesID"]);
			GroupInt = Convert.ToInt32(dr["GroupInt"]);
			ProductID = Convert.ToString(dr["ProductID"]);
			if(!(dr["ProductDesc"] is System.DBNull))
				ProductDesc = Convert.ToString(dr["ProductDesc"]);
			if(!(dr["Qty"] is System.DBNull))
				Qty = Convert.ToInt32(dr["Qty"]);
			if(!(dr["Price"] is System.DBNull))
				Price = Convert.ToSingle(dr["Price"]);
		}
		// 规则编号
		public int RulesID;
		// 组别
		public int GroupInt;
		// 赠品编号
		public string ProductID;
		// 赠品描述
		public string ProductDesc;
		// 该款数量
		public int Qty;
		// 赠品原价
		public float Price;
	}
}
