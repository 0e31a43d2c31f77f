/*
 * Carries one order line to the promotion logic and records how much of that line earlier
 * discounts have already used. Add_Desc_Money and Add_Desc_Qty raise the used amounts, capped at
 * the line's total, and isDel reports when either cap is reached. Clone copies these counters as
 * well.
 */
using System;

namespace Selnotec.SalePromotion.StaticClass
{
    /// <summary>
    /// 商品，用于商品的传递
    /// </summary>
    public class Product : ICloneable
    {
        /// <summary>
        /// 相应的优惠打折金额
        /// </summary>
        internal float Desc_Money = 0F;


        /// <summary>
        /// 相应的优惠打折件数
        /// </summary>
        internal int Desc_Qty = 0;

        /// <summary>
        /// 销售价格
        /// </summary>
        public double Price;
        /// <summary>
        /// 商品的属性
        /// </summary>
        public int ProductAtt;
        /// <summary>
        /// 商品的编号
        /// </summary>
        public string ProductID;
        /// <summary>
        /// 商品代码（用于传过来的数据，传送过来的是一个串码，在方法中会折换成为ProductID格式来处理）
        /// </summary>
        public string ProductCode;

        /// <summary>
        /// 购买数量
        /// </summary>
        public int Qty;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Product()
        {

        }
        /// <summary>
        /// 用于打折费用的记录，在已经优惠打折金额够不参加下一次的优惠打折扣
        /// </summary>
        /// <param name="Money"></param>
        /// <returns></returns>
        internal float Add_Desc_Money(float Money)
        {
            // For example, Qty 2 at Price 50 gives 100. With 80 already used, a request of 30 is
            // cut to 20, Desc_Money becomes 100 and 20 is returned, so callers must use the
            // returned amount.
            float all = Convert.ToSingle(Qty * Price);
            if ((all) < (Money + Desc_Money))
            {
                Money = all - Desc_Money;
            }
            Desc_Money += Money;
            return Money;
        }

        /// <summary>
        /// 用于打折数量的记录，在已经优惠打折数量够不参加下一次的优惠打折扣
        /// </summary>
        /// <param name="Qty"></param>
        /// <returns></returns>
        internal int Add_Desc_Qty(int Qty)
        {
            // The parameter hides the Qty field, so this.Qty is the purchased count. With this.Qty
            // 3 and Desc_Qty 2, a request of 2 is cut to 1.
            if (this.Qty < (Qty + Desc_Qty))
            {
                Qty = this.Qty - Desc_Qty;
            }
            Desc_Qty += Qty;
            return Qty;
        }
        /// <summary>
        /// 克隆函数
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            Product product = new Product();
            product.Desc_Money = this.Desc_Money;
            product.Desc_Qty = this.Desc_Qty;
            product.Price = this.Price;
            product.ProductAtt = this.ProductAtt;
            product.ProductID = this.ProductID;
            product.Qty = this.Qty;
            return product;
        }
        /// <summary>
        /// 判断是否该商品可以删除
        /// </summary>
        /// <returns></returns>
        internal bool isDel()
        {
            bool isUsed = false;
            float all = Convert.ToSingle(Qty * Price);
            // Either counter reaching its limit marks the line as used up; for example, Desc_Qty 3
            // on Qty 3 does so even with no money discount recorded.
            if ((Desc_Money >= all) || (Desc_Qty >= Qty))
            {
                isUsed = true;
            }
            return isUsed;
        }
    }
}
