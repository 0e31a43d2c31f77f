/*
 * Converts clothes codes to product codes through a lookup table, and tests or uses up a promotion
 * rule against a cart of products. Rule data comes in through Select_In_ReObj and
 * Select_InNo_ReObj, which turn the rule's inclusion and exclusion rows into arrays.
 * Products_Del_Inno narrows a product array by those prefix lists. Products_Check_Inno then
 * compares each inclusion entry's subset with its thresholds, while Products_Del_Use spends the
 * rule's thresholds across the covered products. Products_ObjToArray and Products_ArrayToObj
 * convert between arrays and ArrayList, and an empty result comes back as null on the array side.
 */
namespace Selnotec.SalePromotion.RulesLogic
{
    using System;
    using System.Collections;
    using System.Data;
    using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
    using Selnotec.SalePromotion.Datas.Proc;
    using Selnotec.SalePromotion.StaticClass;

    internal class Sp_Rules_Product
    {
        /// <summary>
        /// Rewrites ProductID in place on the caller's products, replacing each clothes code found
        /// in the lookup table with its product code; unmatched products keep their ID, and a null
        /// element throws when its ProductID is read.
        /// </summary>
        internal static void ChangeClothesCode2ProductCode(ref Product[] prolist)
        {
            string codeList = "";
            foreach (Product product in prolist)
            {
                // Quotes each ID and doubles any embedded single quote, so A1 and B'2 give
                // 'A1','B''2', and the trailing comma is trimmed next.
                codeList = codeList + "'" + (product.ProductID ?? "").Replace("'", "''") + "',";
            }
            codeList = codeList.TrimEnd(new char[] { ',', ' ' });
            DataTable productCode = Select.GetProductCode(codeList);
            if ((productCode != null) && (productCode.Rows.Count != 0))
            {
                for (int i = 0; i < prolist.Length; i++)
                {
                    for (int j = 0; j < productCode.Rows.Count; j++)
                    {
                        if (productCode.Rows[j]["ClothesCode"].ToString() == prolist[i].ProductID)
                        {
                            prolist[i].ProductID = productCode.Rows[j]["ProductCode"].ToString();
                            // Removing the matched row lets each lookup row serve only one
                            // product, so two products with the same clothes code need two
                            // matching rows, and the second keeps its ID if only one row exists.
                            productCode.Rows.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same mapping, but it works on clones and leaves the input untouched, and it also sets
        /// ProductCode; a null array gives null.
        /// </summary>
        internal static Product[] ChangeClothesCode2ProductCode(Product[] proListIn)
        {
            if (proListIn == null)
                return null;
            Product[] proListOut = new Product[proListIn.Length];
            string codeList = "";
            foreach (Product product in proListIn)
            {
                if (product == null)
                    break;
                codeList = codeList + "'" + (product.ProductID ?? "").Replace("'", "''") + "',";
            }
            codeList = codeList.TrimEnd(new char[] { ',', ' ' });
            DataTable productCode = Select.GetProductCode(codeList);
            for (int i = 0; i < proListIn.Length; i++)
            {
                // The first null element ends the loop; that slot and every later one stay null in
                // the output array.
                if (proListIn[i] == null)
                    break;
                proListOut[i] = (Product)proListIn[i].Clone();
                for (int j = 0; j < productCode.Rows.Count; j++)
                {
                    if (productCode.Rows[j]["ClothesCode"].ToString() == proListOut[i].ProductID)
                    {
                        proListOut[i].ProductID = productCode.Rows[j]["ProductCode"].ToString();
                        proListOut[i].ProductCode = productCode.Rows[j]["ProductCode"].ToString();
                        productCode.Rows.RemoveAt(j);
                        break;
                    }
                }
            }
            return proListOut;
        }

        /// <summary>
        /// Largess counterpart of the cloning overload: it returns null for a null array, stops at
        /// the first null element and sets both ProductID and ProductCode on each clone.
        /// </summary>
        internal static Product_Largess[] ChangeClothesCode2ProductCode(Product_Largess[] proLaList)
        {
            if (proLaList == null)
            {
                return null;
            }
            Product_Largess[] proLaListOut = new Product_Largess[proLaList.Length];
            string codeList = "";
            try
            {
                foreach (Product_Largess largess in proLaList)
                {
                    if (largess == null)
                    {
                        break;
                    }
                    codeList = codeList + "'" + (largess.ProductID ?? "").Replace("'", "''") + "',";
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException raised while building the code list is rethrown as a
                // plain Exception with a fixed message and no inner exception.
                throw new Exception("proLaList数组元素有空值!");
            }
            codeList = codeList.TrimEnd(new char[] { ',', ' ' });
            DataTable productCode = Select.GetProductCode(codeList);
            try
            {
                for (int j = 0; j < proLaList.Length; j++)
                {
                    if (proLaList[j] == null)
                    {
                        break;
                    }
                    proLaListOut[j] = (Product_Largess)proLaList[j].Clone();
                    for (int i = 0; i < productCode.Rows.Count; i++)
                    {
                        if (productCode.Rows[i]["ClothesCode"].ToString() == proLaListOut[j].ProductID)
                        {
                            proLaListOut[j].ProductID = productCode.Rows[i]["ProductCode"].ToString();
                            proLaListOut[j].ProductCode = productCode.Rows[i]["ProductCode"].ToString();
                            productCode.Rows.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            catch (NullReferenceException)
            {
                throw new Exception("proLaList数组元素有空值!");
            }
            return proLaListOut;
        }

        /// <summary>
        /// Runs the four-argument check with LagInt 1.
        /// </summary>
        internal static bool Products_Check_Inno(Product[] prolist, SP_Rules_Incl_Product[] inpros, SP_Rules_InclNo_Product[] innopros)
        {
            return Products_Check_Inno(prolist, inpros, innopros, 1);
        }

        /// <summary>
        /// Returns true when there are no inclusion entries. Otherwise it narrows prolist by both
        /// lists, builds one subset per inclusion entry and compares each subset's P1_Money and
        /// P1_Qty from SelectedProductCount with that entry's F_Money and F_Qty.
        /// </summary>
        internal static bool Products_Check_Inno(Product[] prolist, SP_Rules_Incl_Product[] inpros, SP_Rules_InclNo_Product[] innopros, int LagInt)
        {
            bool isCheck = false;
            if ((inpros != null) && (inpros.Length > 0))
            {
                // LagInt is overwritten here, so the multipliers in the AND check below are always
                // 1, whatever the caller passed.
                LagInt = 1;
                Product[] inclProducts = Products_Del_Inno(prolist, inpros, innopros);
                ArrayList list = new ArrayList();
                for (int j = 0; j < inpros.Length; j++)
                {
                    // list[j] holds the products matching inpros[j] alone, and null is passed for
                    // the exclusions because they were already applied; a subset with no products
                    // is stored as null.
                    list.Add(Products_Del_Inno(inclProducts, new SP_Rules_Incl_Product[] { inpros[j] }, null));
                }
                // The first entry's IsAnd sets the mode for all entries: 0 means any one entry
                // meeting both thresholds passes, and any other value needs every entry to meet
                // both. Example with IsAnd 0: for entries (F_Money 100, F_Qty 0) and (0, 3), a
                // first subset reporting money 120 and quantity 1 returns true at i = 0.
                if (inpros[0].IsAnd == 0)
                {
                    for (int i = 0; i < inpros.Length; i++)
                    {
                        SelectedProductCount count = new SelectedProductCount((Product[])list[i]);
                        if ((count.P1_Money >= inpros[i].F_Money) && (count.P1_Qty >= inpros[i].F_Qty))
                        {
                            return true;
                        }
                    }
                    return isCheck;
                }
                isCheck = true;
                for (int k = 0; k < inpros.Length; k++)
                {
                    SelectedProductCount count = new SelectedProductCount((Product[])list[k]);
                    // In the AND mode a rule fails when either money or quantity falls short.
                    if ((count.P1_Money < (inpros[k].F_Money * LagInt)) || (count.P1_Qty < (inpros[k].F_Qty * LagInt)))
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
            return isCheck;
        }

        /// <summary>
        /// Returns null, not an empty array, for a null or empty list; a non-Product element throws
        /// InvalidCastException on the cast.
        /// </summary>
        internal static Product[] Products_ArrayToObj(ArrayList al)
        {
            Product[] productArray = null;
            if ((al != null) && (al.Count > 0))
            {
                productArray = new Product[al.Count];
                for (int i = 0; i < al.Count; i++)
                {
                    productArray[i] = (Product)al[i];
                }
            }
            return productArray;
        }

        /// <summary>
        /// Drops each product whose ProductID starts with an exclusion ProductID. Then, if there
        /// are inclusion entries, it keeps only products that start with at least one inclusion
        /// ProductID, and both comparisons ignore case through ToLower. Example: exclusion AB1
        /// drops ab123, and inclusion A then keeps A77 and drops B01. Order is kept, and the result
        /// is null when nothing remains.
        /// </summary>
        internal static Product[] Products_Del_Inno(Product[] prolist, SP_Rules_Incl_Product[] inpros, SP_Rules_InclNo_Product[] innopros)
        {
            ArrayList list = Products_ObjToArray(prolist);
            if ((innopros != null) && (innopros.Length > 0))
            {
                for (int i = 0; i < innopros.Length; i++)
                {
                    for (int j = 0; j < list.Count; j++)
                    {
                        Product product = (Product)list[j];
                        // The length test keeps Substring in range, and an ID shorter than the
                        // prefix can never match.
                        if (product.ProductID.Length >= innopros[i].ProductID.Length)
                        {
                            if (innopros[i].ProductID.ToLower() == product.ProductID.Substring(0, innopros[i].ProductID.Length).ToLower())
                            {
                                list.RemoveAt(j);
                                // Stepping back after RemoveAt makes the element that shifted into
                                // slot j get checked too.
                                j--;
                            }
                        }
                    }
                }
            }
            // With no inclusion entries, every product left after the exclusions is kept.
            if ((inpros != null) && (inpros.Length > 0))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Product product = (Product)list[i];
                    bool isIncluded = false;
                    for (int j = 0; j < inpros.Length; j++)
                    {
                        if (product.ProductID.Length >= inpros[j].ProductID.Length)
                        {
                            if (inpros[j].ProductID.ToLower() == product.ProductID.Substring(0, inpros[j].ProductID.Length).ToLower())
                            {
                                isIncluded = true;
                                break;
                            }
                        }
                    }
                    if (!isIncluded)
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
            }
            return Products_ArrayToObj(list);
        }

        /// <summary>
        /// Uses up the rule's thresholds, multiplied by the chosen largess count (at least 1),
        /// across the filtered products in order; isOk turns false if any quantity or money is
        /// left. pros holds what is left of the cart: the covered products not used up, then the
        /// rest.
        /// </summary>
        internal static Return_Products_Check Products_Del_Use(SP_Rules rule, Product[] prolist, Product_Largess[] prolaList)
        {
            Return_Products_Check check = new Return_Products_Check();
            if ((rule != null) && (prolist != null))
            {
                // A count of zero or less is raised to 1 so the thresholds are never scaled to
                // zero. Example: F_Qty 2, F_Money 50 and 3 chosen largess give curQty 6 and
                // curMoney 150.
                int largessCount = SP_Rules_Largess.getSelectLargessInt(prolaList, rule.RulesID);
                if (largessCount <= 0)
                {
                    largessCount = 1;
                }
                int curQty = rule.F_Qty * largessCount;
                float curMoney = rule.F_Money * largessCount;
                // These are null when the rule has no rows, and Products_Del_Inno then skips that
                // filter.
                SP_Rules_Incl_Product[] inpros = Select_In_ReObj(rule.RulesID);
                SP_Rules_InclNo_Product[] innopros = Select_InNo_ReObj(rule.RulesID);
                check.pros = Products_Del_Inno(prolist, inpros, innopros);
                // When no product is covered, pros stays null and the uncovered products are not
                // copied in.
                if ((check.pros != null) && (check.pros.Length > 0))
                {
                    ArrayList list = Products_ObjToArray(check.pros);
                    // Stops once both remainders reach zero or the covered products run out; the
                    // value each Add_Desc call returns is taken off what remains.
                    for (int i = 0; (i < list.Count) && ((curQty > 0) || (curMoney > 0f)); i++)
                    {
                        Product product = (Product)list[i];
                        if (curQty > 0)
                        {
                            curQty -= product.Add_Desc_Qty(curQty);
                        }
                        if (curMoney > 0f)
                        {
                            curMoney -= product.Add_Desc_Money(curMoney);
                        }
                        // A product that reports isDel is taken out of the result, and i steps
                        // back so the next product is not skipped.
                        if (product.isDel())
                        {
                            list.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            list[i] = product;
                        }
                    }
                    // Products the rule does not cover are passed on untouched.
                    foreach (Product product in prolist)
                    {
                        // Array.IndexOf compares with Equals, so a product counts as covered when
                        // it equals an element of the filtered array.
                        if (Array.IndexOf(check.pros, product) < 0)
                        {
                            list.Add(product);
                        }
                    }
                    check.pros = Products_ArrayToObj(list);
                }
                // Any amount left over clears isOk, while zero thresholds, or a null rule or
                // prolist, leave it true.
                if ((curQty > 0) || (curMoney > 0f))
                {
                    check.isOk = false;
                }
            }
            return check;
        }

        /// <summary>
        /// Unlike Products_ArrayToObj, this returns an empty list and never null for a null or
        /// empty array.
        /// </summary>
        internal static ArrayList Products_ObjToArray(Product[] prolist)
        {
            ArrayList list = new ArrayList();
            if ((prolist != null) && (prolist.Length > 0))
            {
                for (int i = 0; i < prolist.Length; i++)
                {
                    list.Add(prolist[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// Runs the same query as Select_In_V3_1.
        /// </summary>
        internal static DataTable Select_In(int RulesID)
        {
            return Select.Select_In_V3_1(RulesID);
        }

        internal static DataTable Select_In_V3_1(int RulesID)
        {
            return Select.Select_In_V3_1(RulesID);
        }

        /// <summary>
        /// Returns null, not an empty array, when the rule has no inclusion rows.
        /// </summary>
        internal static SP_Rules_Incl_Product[] Select_In_ReObj(int RulesID)
        {
            SP_Rules_Incl_Product[] inpros = null;
            DataTable table = Select_In_V3_1(RulesID);
            if ((table != null) && (table.Rows.Count > 0))
            {
                inpros = new SP_Rules_Incl_Product[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    inpros[i] = new SP_Rules_Incl_Product(table.Rows[i]);
                }
            }
            return inpros;
        }

        internal static DataTable Select_InNo(int RulesID)
        {
            // Builds a filter such as RulesID=12 from the integer id.
            return Selnotec.SalePromotion.Datas.DataLayer.DBOper.SP_Rules_InclNo_Product.Select("RulesID=" + RulesID);
        }

        /// <summary>
        /// Returns null, not an empty array, when the rule has no exclusion rows.
        /// </summary>
        internal static SP_Rules_InclNo_Product[] Select_InNo_ReObj(int RulesID)
        {
            SP_Rules_InclNo_Product[] innopros = null;
            DataTable table = Select_InNo(RulesID);
            if ((table != null) && (table.Rows.Count > 0))
            {
                innopros = new SP_Rules_InclNo_Product[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    innopros[i] = new SP_Rules_InclNo_Product(table.Rows[i]);
                }
            }
            return innopros;
        }
    }
}
