/*
 * Holds one SP_Rules_Incl_Product row and is marked Serializable. The DataRow constructor reads
 * RulesID and ProductID directly, and reads F_Money, F_Qty, IsAnd and IsACate only when they are
 * not DBNull, so a null column leaves that field at 0.
 */
using System;
using System.Data;

namespace Selnotec.SalePromotion.Datas.DataLayer.DataClasses
{
    [Serializable]
    public class SP_Rules_Incl_Product
    {
        public SP_Rules_Incl_Product()
        {
        }
		public int RulesID;
		public string ProductID;
		public float F_Money;
		public int F_Qty;
		public int IsAnd;
		public int IsACate;

        public SP_Rules_Incl_Product(System.Data.DataRow dr)
        {
            RulesID = Convert.ToInt32(dr["RulesID"]);

            // A DBNull ProductID becomes an empty string, whereas RulesID above throws on DBNull.
            ProductID = Convert.ToString(dr["ProductID"]);

			if ( !(dr["F_Money"] is System.DBNull))
            {
                F_Money = Convert.ToSingle(dr["F_Money"]);
            }

			if ( !(dr["F_Qty"] is System.DBNull))
            {
                F_Qty = Convert.ToInt32(dr["F_Qty"]);
            }

			if ( !(dr["IsAnd"] is System.DBNull))
            {
                IsAnd = Convert.ToInt32(dr["IsAnd"]);
            }

			if ( !(dr["IsACate"] is System.DBNull))
            {
                IsACate = Convert.ToInt32(dr["IsACate"]);
            }

        }
    }
}
