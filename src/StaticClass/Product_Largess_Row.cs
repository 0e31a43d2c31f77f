/*
 * Builds a largess row from a DataRow: RulesID, GroupInt and ProductID are always read, while
 * ProductDesc, Qty and Price are set only when their column is not DBNull and otherwise keep their
 * inherited values.
 */
namespace Selnotec.SalePromotion.StaticClass
{
    using System;
    using System.Data;
    using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;

    public class Product_Largess_Row : SP_Rules_Largess
    {
        public Product_Largess_Row()
        {
        }

        public Product_Largess_Row(DataRow dr)
        {
            this.RulesID = Convert.ToInt32(dr["RulesID"]);
            this.GroupInt = Convert.ToInt32(dr["GroupInt"]);
            this.ProductID = Convert.ToString(dr["ProductID"]);
            if (!(dr["ProductDesc"] is DBNull))
            {
                this.ProductDesc = Convert.ToString(dr["ProductDesc"]);
            }
            if (!(dr["Qty"] is DBNull))
            {
                this.Qty = Convert.ToInt32(dr["Qty"]);
            }
            if (!(dr["Price"] is DBNull))
            {
                this.Price = Convert.ToSingle(dr["Price"]);
            }
        }
    }
}
