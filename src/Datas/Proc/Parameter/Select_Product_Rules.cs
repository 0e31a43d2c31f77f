namespace Selnotec.SalePromotion.Datas.Proc.Parameter
{
    /// <summary>
    /// Parameters for looking up a product's rules.
    /// 这个类封装促销规则相关的存储过程的参数
    /// </summary>
    public class Select_Product_Rules
    {
        /// <summary>
        /// 是否从网站下单 0-不是 1-是
        /// </summary>
        public int FromNet;
        /// <summary>
        /// 商品ID
        /// </summary>
        public string ProductID;
    }
}
