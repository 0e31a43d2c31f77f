using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SalePromotion.RulesLogic;
using Selnotec.SalePromotion.StaticClass;
using Xunit;

namespace Selnotec.SalePromotion.Tests
{
    public class ProductRulesTests
    {
        static Product Pro(string id, int qty, double price)
        {
            Product p = new Product();
            p.ProductID = id;
            p.Qty = qty;
            p.Price = price;
            p.ProductAtt = Config.Product_Type_Natu;
            return p;
        }

        [Fact]
        public void Products_Del_Inno_drops_excluded_and_keeps_included_prefixes_without_case()
        {
            Product[] cart = { Pro("AB12", 1, 10), Pro("ab99", 1, 10), Pro("A1", 1, 10), Pro("CD1", 1, 10) };
            SP_Rules_Incl_Product incl = new SP_Rules_Incl_Product { ProductID = "Ab" };
            SP_Rules_InclNo_Product excl = new SP_Rules_InclNo_Product { ProductID = "AB9" };

            Product[] left = Sp_Rules_Product.Products_Del_Inno(cart, new[] { incl }, new[] { excl });

            Assert.Equal(new[] { "AB12" }, System.Array.ConvertAll(left, p => p.ProductID));
        }
    }
}
