// Example: a checkout's use of Selnotec.SalePromotion. Config takes its default connection string
// (SELNOTEC_CONNECTION_STRING); example/run.sh brings up the SQL Server stand-in and sets it.
//   usage: Example PRODUCT QTY PRICE [PRODUCT QTY PRICE ...]
using System;
using System.Collections;
using System.Globalization;
using Selnotec.SalePromotion;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SalePromotion.StaticClass;
using DBOper = Selnotec.SalePromotion.Datas.DataLayer.DBOper;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Id of the rule that StoreSampleRule writes and that the gift, check and returns calls
        /// below ask for. It is stored fresh on every run.
        /// </summary>
        private const int SampleRule = 9001;

        public static int Main(string[] args)
        {
            // Arguments come in triples of product, quantity and price, so six arguments make a
            // cart of two products. No arguments, or a count not divisible by three, exits with 2.
            if (args.Length == 0 || args.Length % 3 != 0)
            {
                Console.Error.WriteLine("usage: Example PRODUCT QTY PRICE [PRODUCT QTY PRICE ...]");
                return 2;
            }
            Product[] cart = new Product[args.Length / 3];
            for (int i = 0; i < cart.Length; i++)
            {
                // The price is parsed with the invariant culture, so "12.50" reads the same under
                // any locale. A quantity or price that does not parse throws, and the run ends.
                cart[i] = new Product { ProductID = args[3 * i], Qty = int.Parse(args[3 * i + 1]),
                    Price = double.Parse(args[3 * i + 2], CultureInfo.InvariantCulture), ProductAtt = Config.Product_Type_Natu };
            }
            // The rule goes into the database before any SP_Main call, so the queries below can
            // find its rows.
            StoreSampleRule();

            SP_Main main = new SP_Main(1);
            LoginInfo member = new LoginInfo { LevelID = 1 };
            Console.WriteLine("getRulesList:");
            // A null list is replaced by an empty array, so nothing is printed instead of an
            // exception being thrown.
            foreach (Rules r in main.getRulesList(cart, member) ?? new Rules[0])
            {
                Console.WriteLine("  rule " + r.RuelsID + " " + r.RulesName + ": gifts " + r.isSelected + ", sets " + r.SelectedCount);
            }
            Console.WriteLine("getProductRules(" + cart[0].ProductID + "):");
            foreach (Rules r in main.getProductRules(cart[0].ProductID) ?? new Rules[0])
            {
                Console.WriteLine("  rule " + r.RuelsID + " " + r.RulesName);
            }
            Console.WriteLine("getSelect_Largess(" + SampleRule + "):");
            Product_Largess_Row[] gifts = main.getSelect_Largess(SampleRule);
            foreach (Product_Largess_Row g in gifts)
            {
                Console.WriteLine("  group " + g.GroupInt + ": " + g.ProductID + " " + g.ProductDesc + " x" + g.Qty + " at " + g.Price);
            }
            // The first gift row returned is chosen, copying its group, product and quantity. The
            // same one-item array is checked and then passed to getRetruns inside an ArrayList.
            Product_Largess[] chosen = { new Product_Largess { GroupInt = gifts[0].GroupInt, ProductID = gifts[0].ProductID, Qty = gifts[0].Qty } };
            ErrorInfo check = main.CheckSelect_Largess(SampleRule, chosen, cart, member);
            Console.WriteLine("CheckSelect_Largess(" + gifts[0].ProductID + "): allowed " + check.IsError + ", code " + check.ErrorCode + ", " + check.StrErrorInfo);
            ReturnObject result = main.getRetruns(cart, member, SampleRule.ToString(), new ArrayList { chosen });
            Console.WriteLine("getRetruns: allowed " + result.Einfo.IsError + ", code " + result.Einfo.ErrorCode + ", " + result.Einfo.StrErrorInfo
                + ", discount " + result.OrderDescMoney.ToString("0.00", CultureInfo.InvariantCulture));
            return 0;
        }

        /// <summary>
        /// Stores the sample rule, replacing it if it is there: 5% off products starting "AB" once
        /// they come to 200, one gift of two groups for each 200.
        /// </summary>
        private static void StoreSampleRule()
        {
            // The three deletes clear rows left from an earlier run, so the inserts below never
            // duplicate the rule; for the sample id the where text is "RulesID=9001".
            string where = "RulesID=" + SampleRule;
            DBOper.SP_Rules.Delete(where);
            DBOper.SP_Rules_Incl_Product.Delete(where);
            DBOper.SP_Rules_Largess.Delete(where);
            // The dates keep the rule in force from 30 days before to 365 days after whatever day
            // the example runs. Level 1, the level of the member built in Main, is among its user
            // levels.
            DBOper.SP_Rules.Insert(new SP_Rules { RulesID = SampleRule, RulesName = "AB满200送赠品", F_Money = 200, F_Qty = 1, UserLevelIDs = "1,2,3",
                Discount = 0.05f, Order_Value = 1, B_Date = DateTime.Today.AddDays(-30), E_Date = DateTime.Today.AddDays(365),
                IsNet = 1, IsAdd = 1, Enabled = 1, PostDate = DateTime.Now });
            DBOper.SP_Rules_Incl_Product.Insert(new SP_Rules_Incl_Product { RulesID = SampleRule, ProductID = "AB" });
            DBOper.SP_Rules_Largess.Insert(new SP_Rules_Largess { RulesID = SampleRule, GroupInt = 1, ProductID = "GIFT-A", ProductDesc = "购物袋", Qty = 1, Price = 10 });
            DBOper.SP_Rules_Largess.Insert(new SP_Rules_Largess { RulesID = SampleRule, GroupInt = 2, ProductID = "GIFT-B", ProductDesc = "雨伞", Qty = 1, Price = 25 });
        }
    }
}
