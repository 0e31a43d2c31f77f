/*
 * Drives the DBOper table classes for SP_Rules and its three child tables against the shared test
 * database, each test using its own RulesID values. The CRUD tests follow one order: insert
 * through both Insert overloads, change rows through the Update and Update_Row overloads, read
 * back with Select and rebuild data objects from the DataRows, then Delete and confirm nothing is
 * left. The remaining tests cover a refused insert, paging through Select_, and where Config takes
 * its connection string when its own is empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Xunit;
using DBOper = Selnotec.SalePromotion.Datas.DataLayer.DBOper;

namespace Selnotec.SalePromotion.Tests
{
    /// <summary>
    /// The rule-maintenance jobs, through the DBOper classes against the SQL Server stand-in.
    /// </summary>
    [Collection("Database")]
    public class DBOperTests
    {
        /// <summary>
        /// Builds a SqlCommand whose only job is to carry one parameter, sized 50, into the Update
        /// and Update_Row overloads that take a parameterised set clause; the name given here must
        /// match the placeholder in that clause.
        /// </summary>
        static SqlCommand Param(string name, SqlDbType type, object value)
        {
            SqlCommand cmd = new SqlCommand();
            cmd.Parameters.Add(name, type, 50).Value = value;
            return cmd;
        }

        [Fact]
        public void SP_Rules_rows_are_inserted_updated_selected_and_deleted()
        {
            // One filled rule object serves for two rows: only RulesID changes before the second
            // Insert, so rows 701 and 702 start identical, including dates with seconds that the
            // read-back checks.
            SP_Rules rule = new SP_Rules { RulesID = 701, RulesName = "满100送礼", F_Money = 100, F_Qty = 1, UserLevelIDs = "1,2",
                Discount = 0.1f, Order_Value = 5, B_Date = new DateTime(2026, 1, 1), E_Date = new DateTime(2026, 12, 31, 23, 59, 59),
                IsNet = 1, IsExt = 1, IsAdd = 1, Enabled = 1, PostDate = new DateTime(2026, 1, 2, 8, 30, 0) };
            Assert.True(DBOper.SP_Rules.Insert(rule));
            rule.RulesID = 702;
            Assert.True(DBOper.SP_Rules.Insert(rule, true));
            rule.RulesName = "改名";
            // With RulesID now 702, this update and the next are each expected to change one row;
            // row 702 later reads back with the new RulesName and F_Qty 3.
            Assert.Equal(1, DBOper.SP_Rules.Update(rule));
            rule.F_Qty = 3;
            Assert.Equal(1, DBOper.SP_Rules.Update(rule, true));
            // Only RulesID and Enabled are set here, yet row 701 still reads back with its
            // original B_Date, E_Date and PostDate, so dates left unset in the object do not
            // overwrite stored ones.
            SP_Rules undated = new SP_Rules { RulesID = 701, Enabled = 1 };
            Assert.Equal(1, DBOper.SP_Rules.Update(undated));
            Assert.Equal(1, DBOper.SP_Rules.Update(undated, true));
            // These overloads take raw SQL fragments, a set clause and a where clause, optionally
            // with a SqlCommand holding the parameters the set clause names.
            Assert.Equal(1, DBOper.SP_Rules.Update("Discount=0.2", "RulesID=701"));
            Assert.Equal(1, DBOper.SP_Rules.Update("RulesName=@Name", Param("@Name", SqlDbType.NVarChar, "参数"), "RulesID=701"));
            // The result is the affected row count, 2 because the where clause matches both rules;
            // the next call sets Enabled to 0 on 702 through a Bit parameter.
            Assert.Equal(2, DBOper.SP_Rules.Update_Row("Order_Value=9", "RulesID in(701,702)", true));
            Assert.Equal(1, DBOper.SP_Rules.Update_Row("Enabled=@E", Param("@E", SqlDbType.Bit, false), "RulesID=702", true));

            // Sorted by RulesID descending, so Rows[0] is 702 and Rows[1] is 701.
            DataTable rows = DBOper.SP_Rules.Select("RulesID in(701,702)", "RulesID desc");
            SP_Rules r702 = new SP_Rules(rows.Rows[0]), r701 = new SP_Rules(rows.Rows[1]);
            Assert.Equal(("改名", 3, 9, 0, 1), (r702.RulesName, r702.F_Qty, r702.Order_Value, r702.Enabled, r702.IsAdd));
            Assert.Equal((rule.B_Date, rule.E_Date, rule.PostDate, false), (r702.B_Date, r702.E_Date, r702.PostDate, r702.IsOptional));
            Assert.Equal(("参数", 0.2f, 1, rule.B_Date, rule.E_Date, rule.PostDate), (r701.RulesName, r701.Discount, r701.Enabled, r701.B_Date, r701.E_Date, r701.PostDate));
            Assert.Equal(2, DBOper.SP_Rules.Delete("RulesID in(701,702)"));
            Assert.Empty(DBOper.SP_Rules.Select("RulesID=701").Rows);
        }

        [Fact]
        public void SP_Rules_Insert_returns_false_when_the_database_refuses_the_row()
        {
            // A second insert with the same RulesID is refused by the database; both Insert
            // overloads report that as false rather than throwing, and the single remaining row
            // shows no duplicate was written.
            SP_Rules rule = new SP_Rules { RulesID = 711, RulesName = "重复" };
            Assert.True(DBOper.SP_Rules.Insert(rule));
            Assert.False(DBOper.SP_Rules.Insert(rule));
            Assert.False(DBOper.SP_Rules.Insert(rule, true));
            Assert.Single(DBOper.SP_Rules.Select("RulesID=711").Rows);
        }

        [Fact]
        public void SP_Rules_Incl_Product_rows_are_inserted_updated_selected_and_deleted()
        {
            // Two rows for rule 721 differ only in ProductID; the object updates run while it
            // holds CD, and AB reads back with F_Money 50 and F_Qty 1, so only the CD row changes.
            SP_Rules_Incl_Product row = new SP_Rules_Incl_Product { RulesID = 721, ProductID = "AB", F_Money = 50, F_Qty = 1, IsAnd = 1 };
            Assert.True(DBOper.SP_Rules_Incl_Product.Insert(row));
            row.ProductID = "CD";
            Assert.True(DBOper.SP_Rules_Incl_Product.Insert(row, true));
            row.F_Money = 80;
            Assert.Equal(1, DBOper.SP_Rules_Incl_Product.Update(row));
            row.F_Qty = 4;
            Assert.Equal(1, DBOper.SP_Rules_Incl_Product.Update(row, true));
            Assert.Equal(2, DBOper.SP_Rules_Incl_Product.Update_Row("IsAnd=0", "RulesID=721", true));

            DataTable rows = DBOper.SP_Rules_Incl_Product.Select("RulesID=721", "ProductID");
            SP_Rules_Incl_Product ab = new SP_Rules_Incl_Product(rows.Rows[0]), cd = new SP_Rules_Incl_Product(rows.Rows[1]);
            Assert.Equal(("AB", 50f, 1, 0), (ab.ProductID, ab.F_Money, ab.F_Qty, ab.IsAnd));
            Assert.Equal(("CD", 80f, 4, 0), (cd.ProductID, cd.F_Money, cd.F_Qty, cd.IsAnd));
            Assert.Equal(2, DBOper.SP_Rules_Incl_Product.Delete("RulesID=721"));
            Assert.Empty(DBOper.SP_Rules_Incl_Product.Select("RulesID=721").Rows);
        }

        [Fact]
        public void SP_Rules_InclNo_Product_rows_are_inserted_updated_selected_and_deleted()
        {
            Assert.True(DBOper.SP_Rules_InclNo_Product.Insert(new SP_Rules_InclNo_Product { RulesID = 731, ProductID = "X1" }));
            Assert.True(DBOper.SP_Rules_InclNo_Product.Insert(new SP_Rules_InclNo_Product { RulesID = 731, ProductID = "X2" }, true));
            Assert.Equal(1, DBOper.SP_Rules_InclNo_Product.Update("ProductID='Y2'", "RulesID=731 and ProductID='X2'"));
            Assert.Equal(1, DBOper.SP_Rules_InclNo_Product.Update_Row("ProductID=@P", Param("@P", SqlDbType.VarChar, "Y1"), "ProductID='X1'", true));
            // The update with ProductID unset matches both rows of rule 731, and the sorted
            // read-back still shows Y1 and Y2, so it leaves ProductID as stored.
            Assert.Equal(1, DBOper.SP_Rules_InclNo_Product.Update(new SP_Rules_InclNo_Product { RulesID = 731, ProductID = "Y1" }));
            Assert.Equal(2, DBOper.SP_Rules_InclNo_Product.Update(new SP_Rules_InclNo_Product { RulesID = 731 }, true));

            DataTable rows = DBOper.SP_Rules_InclNo_Product.Select("RulesID=731", "ProductID");
            Assert.Equal(new[] { "Y1", "Y2" }, new[] { new SP_Rules_InclNo_Product(rows.Rows[0]).ProductID, new SP_Rules_InclNo_Product(rows.Rows[1]).ProductID });
            Assert.Equal(2, DBOper.SP_Rules_InclNo_Product.Delete("RulesID=731"));
            Assert.Empty(DBOper.SP_Rules_InclNo_Product.Select("RulesID=731").Rows);
        }

        [Fact]
        public void SP_Rules_Largess_rows_are_inserted_updated_selected_and_deleted()
        {
            // The updates run while the object holds GroupInt 2, and group 1 keeps Qty 1 and Price
            // 5, so only the group 2 row takes Qty 2 and Price 7.5.
            SP_Rules_Largess row = new SP_Rules_Largess { RulesID = 741, GroupInt = 1, ProductID = "G1", ProductDesc = "赠品", Qty = 1, Price = 5 };
            Assert.True(DBOper.SP_Rules_Largess.Insert(row));
            row.GroupInt = 2;
            Assert.True(DBOper.SP_Rules_Largess.Insert(row, true));
            row.Qty = 2;
            Assert.Equal(1, DBOper.SP_Rules_Largess.Update(row));
            row.Price = 7.5f;
            Assert.Equal(1, DBOper.SP_Rules_Largess.Update(row, true));

            DataTable rows = DBOper.SP_Rules_Largess.Select("RulesID=741", "GroupInt");
            SP_Rules_Largess g1 = new SP_Rules_Largess(rows.Rows[0]), g2 = new SP_Rules_Largess(rows.Rows[1]);
            Assert.Equal((1, 1, 5f, "赠品"), (g1.GroupInt, g1.Qty, g1.Price, g1.ProductDesc));
            Assert.Equal((2, 2, 7.5f), (g2.GroupInt, g2.Qty, g2.Price));
            Assert.Equal(2, DBOper.SP_Rules_Largess.Delete("RulesID=741"));
            Assert.Empty(DBOper.SP_Rules_Largess.Select("RulesID=741").Rows);
        }

        [Fact]
        public void Select_underscore_reads_one_page_and_counts_the_matching_rows()
        {
            for (int i = 1; i <= 5; i++)
            {
                DBOper.SP_Rules_Largess.Insert(new SP_Rules_Largess { RulesID = 751, GroupInt = 1, ProductID = "P" + i, Qty = 1 });
            }
            int count = 0;
            // Select_ returns one page and writes the total match count into count: with five rows
            // and page arguments of 2 and 2, the page is P3 and P4, the third and fourth rows,
            // while count is 5.
            DataTable page = DBOper.SP_Rules_Largess.Select_("RulesID=751", "", 2, 2, ref count);
            Assert.Equal(5, count);
            Assert.Equal(new[] { "P3", "P4" }, new[] { page.Rows[0]["ProductID"].ToString(), page.Rows[1]["ProductID"].ToString() });
        }

        [Fact]
        public void Config_takes_the_default_setting_when_the_connection_string_is_empty()
        {
            string conn = Config.getDBString();
            string byDefault = conn + ";Application Name=default";
            // With the library string emptied, getDBString returns the value of the environment
            // variable named by SqlConn.Setting; the appended Application Name makes that value
            // distinguishable, and the finally block restores both settings for later tests.
            Environment.SetEnvironmentVariable(Selnotec.PMethod.Sql.SqlConn.Setting, byDefault);
            Config.setDBString("");
            try
            {
                Assert.Equal(byDefault, Config.getDBString());
                Assert.NotNull(DBOper.SP_Rules.Select());
            }
            finally
            {
                Environment.SetEnvironmentVariable(Selnotec.PMethod.Sql.SqlConn.Setting, conn);
                Config.setDBString(conn);
            }
        }
    }
}
