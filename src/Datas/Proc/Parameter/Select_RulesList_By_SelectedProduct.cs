using System;
using System.Data.SqlClient;
/// <summary>
/// Select_RulesList_By_SelectedProduct 的摘要说明
/// </summary>
namespace Selnotec.SalePromotion.Datas.Proc.Parameter
{
    /// <summary>
    /// 用于读取可优惠优惠规则实体
    /// </summary>
    public class Select_RulesList_By_SelectedProduct
    {
        /// <summary>
        /// Set from SP_Main.IsFromNet, where 1 and 2 are the two network sources described there.
        /// 是否从网站下单 0-不是 1-是
        /// </summary>
        public int FromNet;
        /// <summary>
        /// 相应的订单时间
        /// 下单日期
        /// </summary>
        public DateTime orderdate;
        /// <summary>
        /// 会员等级ID
        /// 会根据UserLevelID来相应的计算出用户所属的等级
        /// </summary>
        public int UserLevelID;
        /// <summary>
        /// 促销参数1 优惠商品金额
        /// </summary>
        public float P1_Money;
        /// <summary>
        /// 促销参数1 数量最小使用单位，如果是整数，就算整数
        /// </summary>
        public int P1_Qty;

        /// <summary>
        /// 促销参数2 优惠商品金额
        /// </summary>
        public float P2_Money;
        /// <summary>
        /// 促销参数2 数量
        /// </summary>
        public int P2_Qty;

    }

}
