/*
 * Totals order lines into three money and quantity buckets, choosing the bucket by each line's
 * ProductAtt against Config's three product type codes. The rules logic compares these totals with
 * rule thresholds, and the parameterless constructor gives all-zero totals.
 */
using System;
using Selnotec.SalePromotion.RulesLogic;

namespace Selnotec.SalePromotion.StaticClass
{
    internal class SelectedProductCount
    {
        public float P1_Money;
        public int P1_Qty;
        public float P2_Money;
        public int P2_Qty;
        public float P3_Money;
        public int P3_Qty;
        public SelectedProductCount()
        {
            P1_Money = 0;
            P1_Qty = 0;
            P2_Money = 0;
            P2_Qty = 0;
            P3_Money = 0;
            P3_Qty = 0;
        }

        /// <summary>
        /// Each line adds Qty times Price less Desc_Money to the money total, and Qty less Desc_Qty
        /// to the quantity total. Example: Qty 3, Price 10, Desc_Money 5 and Desc_Qty 1 add 25 and
        /// 2. A line with any other ProductAtt is left out, and a null or empty list leaves every
        /// total at 0.
        /// </summary>
        public SelectedProductCount(Product[] prolist)
        {
            P1_Money = 0;
            P1_Qty = 0;
            P2_Money = 0;
            P2_Qty = 0;
            P3_Money = 0;
            P3_Qty = 0;
            if (prolist != null && prolist.Length > 0)
            {
                for (int i = 0; i < prolist.Length; i++)
                {
                    float _money = System.Convert.ToSingle(prolist[i].Qty * prolist[i].Price) -
                        prolist[i].Desc_Money;

                    int _qty = prolist[i].Qty - prolist[i].Desc_Qty;
                    switch (prolist[i].ProductAtt)
                    { 
                        case Config.Product_Type_Natu:
                            this.P1_Money += _money;
                            this.P1_Qty += _qty;
                            break;
                        case Config.Product_Type_Spec:
                            this.P2_Money += _money;
                            this.P2_Qty += _qty;
                            break;
                        case Config.Product_Type_Larg:
                            this.P3_Money += _money;
                            this.P3_Qty += _qty;
                            break;
                    }
                }
            }
        }
    }
}
