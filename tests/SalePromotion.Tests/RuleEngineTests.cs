/*
 * Calls SP_Main as a checkout would, after each test writes its own rules, include and exclude
 * rows and gifts through DBOper, and Clothes rows through plain SQL. Each test starts from empty
 * rule tables, an SP_Main built with 1 and a member at LevelID 1, which every rule's UserLevelIDs
 * of "1,2" admits. IsError is true in each passing case checked here, while the two CheckSelected
 * faults return IsError false with a message in StrErrorInfo.
 */
using System;
using System.Collections;
using System.Linq;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SalePromotion.StaticClass;
using Xunit;
using DBOper = Selnotec.SalePromotion.Datas.DataLayer.DBOper;

namespace Selnotec.SalePromotion.Tests
{
    /// <summary>
    /// The rule-engine jobs, through SP_Main as a checkout calls it, on rows that each test writes.
    /// </summary>
    [Collection("Database")]
    public class RuleEngineTests
    {
        private readonly Database db;
        private readonly SP_Main main = new SP_Main(1);
        private readonly LoginInfo member = new LoginInfo { LevelID = 1 };

        public RuleEngineTests(Database db)
        {
            this.db = db;
            // xUnit builds a new instance per test, so this clearing runs before each one; it also
            // removes rows DBOperTests leaves in the shared database, such as rule 711 and the
            // paged gift rows.
            Database.Run(db.Pg, "DELETE FROM SP_Rules; DELETE FROM SP_Rules_Incl_Product; DELETE FROM SP_Rules_InclNo_Product; DELETE FROM SP_Rules_Largess; DELETE FROM Clothes");
        }

        /// <summary>
        /// Each rule is enabled, spans one calendar year, admits levels 1 and 2 and is written at
        /// once; a refused insert fails the test.
        /// </summary>
        static SP_Rules Rule(int id, float money, int qty, int isSPDesc = 0, int isAdd = 0, float discount = 0, int allDiscount = 0)
        {
            SP_Rules rule = new SP_Rules { RulesID = id, RulesName = "规则" + id, F_Money = money, F_Qty = qty, UserLevelIDs = "1,2",
                Discount = discount, B_Date = new DateTime(2026, 1, 1), E_Date = new DateTime(2026, 12, 31), IsNet = 1,
                IsSPDesc = isSPDesc, IsAdd = isAdd, IsAllDiscount = allDiscount, Enabled = 1, PostDate = new DateTime(2026, 1, 1) };
            Assert.True(DBOper.SP_Rules.Insert(rule));
            return rule;
        }
        static void Incl(int id, string prefix, float money = 0, int qty = 0)
        {
            Assert.True(DBOper.SP_Rules_Incl_Product.Insert(new SP_Rules_Incl_Product { RulesID = id, ProductID = prefix, F_Money = money, F_Qty = qty }));
        }
        static void Gift(int id, int group, string productId, int qty)
        {
            Assert.True(DBOper.SP_Rules_Largess.Insert(new SP_Rules_Largess { RulesID = id, GroupInt = group, ProductID = productId, ProductDesc = productId, Qty = qty, Price = 1 }));
        }
        static Product Pro(string id, int qty, double price)
        {
            return new Product { ProductID = id, Qty = qty, Price = price, ProductAtt = Config.Product_Type_Natu };
        }
        static Product_Largess[] Picks(params (int group, string id, int qty)[] picks)
        {
            return picks.Select(p => new Product_Largess { GroupInt = p.group, ProductID = p.id, Qty = p.qty }).ToArray();
        }
        /// <summary>
        /// Each array holds the gift picks for one rule, in the same order as the IDs in the
        /// comma-separated rule string, with an empty array for a rule without a gift.
        /// </summary>
        static ArrayList Groups(params Product_Largess[][] groups)
        {
            return new ArrayList(groups);
        }

        [Fact]
        public void getRulesList_gives_the_rules_the_cart_meets_with_garment_codes_as_product_codes()
        {
            Rule(801, 100, 1, isAdd: 1);
            Incl(801, "AB");
            Gift(801, 1, "G1", 1);
            Rule(802, 1000, 1);
            Database.Run(db.Pg, "INSERT INTO Clothes VALUES ('C-001', 'AB100')");

            // The Clothes row maps C-001 to AB100, which lets rule 801's AB include row match. The
            // cart is 3 × 120 = 360, enough for 801's F_Money of 100 but not 802's 1000; past the
            // rules' window the result is null, not an empty array.
            Rules[] rules = main.getRulesList(new[] { Pro("C-001", 3, 120) }, member, new DateTime(2026, 6, 1));

            Rules only = Assert.Single(rules);
            Assert.Equal((801, "规则801", true, 3), (only.RuelsID, only.RulesName, only.isSelected, only.SelectedCount));
            Assert.Null(main.getRulesList(new[] { Pro("C-001", 3, 120) }, member, new DateTime(2027, 6, 1)));
        }

        [Fact]
        public void getProductRules_gives_the_rules_a_product_takes_part_in_at_a_date_or_any_date()
        {
            Rule(811, 0, 0);
            Incl(811, "ab");
            SP_Rules old = Rule(812, 0, 0);
            old.B_Date = new DateTime(2025, 1, 1);
            old.E_Date = new DateTime(2025, 12, 31);
            DBOper.SP_Rules.Update(old);
            Rule(813, 0, 0);
            DBOper.SP_Rules_InclNo_Product.Insert(new SP_Rules_InclNo_Product { RulesID = 813, ProductID = "AB1" });
            Rule(814, 0, 0);
            Incl(814, "XY");

            // AB100 takes part in 811, whose prefix ab matches regardless of case, but not 813,
            // which excludes AB1, or 814, which covers only XY. 812 has no include rows and a
            // window before the checked date, yet comes back with the earliest date passed, so
            // that date lifts the window check. A date after every window gives an empty result,
            // not null.
            Assert.Equal(new[] { 811 }, main.getProductRules("AB100", new DateTime(2026, 6, 1)).Select(r => r.RuelsID));
            Assert.Equal(new[] { 811, 812 }, main.getProductRules("AB100", new DateTime(1751, 1, 1)).Select(r => r.RuelsID).OrderBy(i => i));
            Assert.Empty(main.getProductRules("AB100", new DateTime(2027, 6, 1)));
        }

        [Fact]
        public void getSelect_Largess_gives_the_gift_rows_larger_Qty_first()
        {
            Gift(821, 1, "G1", 1);
            Gift(821, 2, "G2", 3);

            // Rows come back by Qty descending, so group 2 with Qty 3 leads; a rule with no gift
            // rows gives null.
            Product_Largess_Row[] rows = main.getSelect_Largess(821);

            Assert.Equal(new[] { ("G2", 2, 3), ("G1", 1, 1) }, rows.Select(r => (r.ProductID, r.GroupInt, r.Qty)));
            Assert.Null(main.getSelect_Largess(829));
        }

        [Fact]
        public void CheckSelect_Largess_allows_the_rules_gifts_and_names_each_fault()
        {
            Rule(831, 100, 1);
            Incl(831, "AB", 120, 1);
            Gift(831, 1, "G1", 1);
            Gift(831, 2, "G2", 1);
            Product[] cart = { Pro("AB100", 1, 150) };

            // Rule 831 needs 100 in total and its AB row needs 120 and one piece, so the 150 cart
            // passes and a lower-case g1 pick is accepted. Each later call breaks one rule:
            // picking from both groups gives 11, G2 under group 1 gives 13, Qty 2 over the allowed
            // 1 gives 14, a 90 cart below 100 gives 21, a 110 cart below the AB row's 120 gives
            // 22, and an unknown rule gives 91.
            Assert.True(main.CheckSelect_Largess(831, Picks((1, "g1", 1)), cart, member).IsError);
            Assert.Equal(11, main.CheckSelect_Largess(831, Picks((1, "G1", 1), (2, "G2", 1)), cart, member).ErrorCode);
            Assert.Equal(13, main.CheckSelect_Largess(831, Picks((1, "G2", 1)), cart, member).ErrorCode);
            Assert.Equal(14, main.CheckSelect_Largess(831, Picks((1, "G1", 2)), cart, member).ErrorCode);
            Assert.Equal(21, main.CheckSelect_Largess(831, Picks((1, "G1", 1)), new[] { Pro("AB100", 1, 90) }, member).ErrorCode);
            Assert.Equal(22, main.CheckSelect_Largess(831, Picks((1, "G1", 1)), new[] { Pro("AB100", 1, 110) }, member).ErrorCode);
            Assert.Equal(91, main.CheckSelect_Largess(839, Picks((1, "G1", 1)), cart, member).ErrorCode);
        }

        [Fact]
        public void CheckSelected_lets_a_price_reduction_rule_use_up_the_products_it_covers()
        {
            Rule(841, 0, 2, isSPDesc: 1);
            Incl(841, "AB");
            Rule(842, 0, 2);
            Incl(842, "AB");
            Gift(842, 1, "G1", 1);
            Rule(843, 0, 1);
            Gift(843, 1, "G1", 1);
            ArrayList gifts = Groups(new Product_Largess[0], Picks((1, "G1", 1)));

            // 841 and 842 each need 2 AB pieces, and 843 needs one piece of any product. Four AB
            // pieces cover 841 and 842, and AB plus XY cover 841 and 843. Three AB pieces leave 1
            // for 842 after 841 takes 2, so 842 is named; one piece fails 841 itself.
            Assert.True(main.CheckSelected(new[] { Pro("AB100", 4, 10) }, member, "841,842", gifts).IsError);
            Assert.True(main.CheckSelected(new[] { Pro("AB100", 2, 10), Pro("XY1", 1, 10) }, member, "841,843", gifts).IsError);
            ErrorInfo usedUp = main.CheckSelected(new[] { Pro("AB100", 3, 10) }, member, "841,842", gifts);
            Assert.False(usedUp.IsError);
            Assert.StartsWith("规则842错误", usedUp.StrErrorInfo);
            ErrorInfo notCovered = main.CheckSelected(new[] { Pro("AB100", 1, 10) }, member, "841,843", gifts);
            Assert.False(notCovered.IsError);
            Assert.StartsWith("规则841错误", notCovered.StrErrorInfo);
        }

        [Fact]
        public void getRetruns_gives_the_discount_money_and_code_91_for_an_unknown_rule()
        {
            Rule(851, 0, 1, discount: 0.1f);
            Incl(851, "AB");
            Rule(852, 0, 0, discount: 0.05f, allDiscount: 1);
            Product[] cart = { Pro("AB100", 2, 50), Pro("XY1", 1, 100) };

            // The cart totals 200, 100 of it AB100 under 851's include row; the two rules together
            // are expected to give 20 discount money, compared to three decimal places, and an
            // unknown rule ID gives 91 as in CheckSelect_Largess.
            ReturnObject result = main.getRetruns(cart, member, "851,852", Groups(new Product_Largess[0], new Product_Largess[0]));
            Assert.True(result.Einfo.IsError);
            Assert.Equal(20, result.OrderDescMoney, 3);
            Assert.Equal(91, main.getRetruns(cart, member, "859", Groups(new Product_Largess[0])).Einfo.ErrorCode);
        }

        [Fact]
        public void No_rule_selected_is_a_success_with_no_discount()
        {
            Product[] cart = { Pro("AB100", 1, 50) };

            // An empty rule string with an empty gift list passes and yields 0.0 discount money.
            Assert.True(main.CheckSelected(cart, member, "", new ArrayList()).IsError);
            ReturnObject result = main.getRetruns(cart, member, "", new ArrayList());
            Assert.Equal((true, 0.0), (result.Einfo.IsError, result.OrderDescMoney));
        }
    }
}
