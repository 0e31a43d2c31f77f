/*
 * Holds one SP_Rules_InclNo_Product row. Reading from a DataRow throws on a DBNull RulesID, while
 * a DBNull ProductID becomes an empty string through Convert.ToString.
 */
using System;
using System.Data;

namespace Selnotec.SalePromotion.Datas.DataLayer.DataClasses
{
    public class SP_Rules_InclNo_Product
    {
        public SP_Rules_InclNo_Product()
        {
        }
		public int RulesID;
		public string ProductID;

        public SP_Rules_InclNo_Product(System.Data.DataRow dr)
        {
            RulesID = Convert.ToInt32(dr["RulesID"]);

            ProductID = Convert.ToString(dr["ProductID"]);
        }
    }
}
