using System;
using System.Data.SqlClient;
using Selnotec.PMethod.Sql;
using Selnotec.PMethod;

namespace Selnotec.SalePromotion.Datas.Proc.Parameter
{
	/// <summary>
	/// 这个类封装促销规则相关的存储过程的参数
	/// </summary>
	public class Select_Product_Rules
	{
        /// <summary>
		/// 商品ID
		/// </summary>
		public string ProductID;
        /// <summary>
		/// 是否从网站下单 0-不是 1-是
		/// </summary>
		public int FromNet;
	}
	public class Select_RulesList_By_SelectedProduct
	{
		public float P1_Money;
		public int P1_Qty;
		public float P2_Money;
		public int P2_Qty;
		/// <summary>
		/// 会员等级ID
		/// </summary>
		public int UserLevelID;
		/// <summary>
		/// 是否从网站下单 0-不是 1-是
		/// </summary>
		public int FromNet;
        /// <summary>
        /// 下单日期
        /// </summary>
        public DateTime orderdate;
	}
}
