/*
 * Calls the static product filters of Sp_Rules_Product on small in-memory carts built by Pro, each
 * product marked Config.Product_Type_Natu.
 */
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
            // Include prefix Ab matches AB12 and ab99 regardless of case and rejects A1 and CD1;
            // exclude prefix AB9 then drops ab99, again ignoring case, leaving only AB12.
            Product[] cart = { Pro("AB12", 1, 10), Pro("ab99", 1, 10), Pro("A1", 1, 10), Pro("CD1", 1, 10) };
            SP_Rules_Incl_Product incl = new SP_Rules_Incl_Product { ProductID = "Ab" };
            SP_Rules_InclNo_Product excl = new SP_Rules_InclNo_Product { ProductID = "AB9" };

            Product[] left = Sp_Rules_Product.Products_Del_Inno(cart, new[] { incl }, new[] { excl });

            Assert.Equal(new[] { "AB12" }, System.Array.ConvertAll(left, p => p.ProductID));
        }

        [Fact]
        public void Products_Check_Inno_with_IsAnd_needs_every_row_to_meet_both_thresholds()
        {
            SP_Rules_Incl_Product twoPieces = new SP_Rules_Incl_Product { ProductID = "AB", F_Qty = 2, F_Money = 0, IsAnd = 1 };
            SP_Rules_Incl_Product[] rows = { twoPieces };

            // With IsAnd set, a row needing F_Qty 2 and F_Money 0 rejects one piece worth 100 and
            // accepts two pieces worth 1 in all; the exclude list is passed as null.
            Assert.False(Sp_Rules_Product.Products_Check_Inno(new[] { Pro("AB1", 1, 100) }, rows, null));
            Assert.True(Sp_Rules_Product.Products_Check_Inno(new[] { Pro("AB1", 2, 1) }, rows, null));
        }
    }
}
