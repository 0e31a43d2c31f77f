/*
 * Decides which promotion rules fit an order's product lines and what discount they give.
 * SelectedProductCount totals the lines into Product_Type_Natu (P1) and Product_Type_Spec (P2)
 * buckets. RulesList_By_SelectedProduct first asks Datas.Proc.Select for candidate rules from
 * those totals. It then drops rules whose money or quantity threshold is not met by the lines the
 * rule covers, and rules whose user levels or product lists do not fit the order. Rule rows are
 * loaded by ID through the SP_Rules data operations. getRules_OrderDescMoney sums each rule's
 * discount over the lines that rule covers.
 */
using System;
using Selnotec.SalePromotion.Datas;
using Selnotec.SalePromotion.StaticClass;
using Selnotec.PMethod;
using System.Data;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SalePromotion.Datas.DataLayer;

namespace Selnotec.SalePromotion.RulesLogic
{
    class Sp_Rules
    {
        public Sp_Rules(){

        }
        /// <summary>
        /// Splits the list with StringOper.SplitMulti using "[,]" and returns true at the first
        /// entry whose integer value equals LevelID. A null or empty list matches no level, and
        /// Convert.ToInt32 throws on an entry that is not an integer.
        /// </summary>
        internal static bool Check_RulesUserLevelID(string UserLevelIDs,int LevelID)
        {
            if (UserLevelIDs != null && UserLevelIDs != "")
            {
                string[] _arry = StringOper.SplitMulti(UserLevelIDs, "[,]");
                for (int i = 0; i < _arry.Length; i++)
                {
                    if (Convert.ToInt32(_arry[i]) == LevelID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Counts only the lines the rule covers, and only when the user's level is allowed;
        /// otherwise the counts stay 0. A rule must reach both F_Money and F_Qty to pass, so one
        /// with both thresholds at 0 passes even when the level check fails. Example: F_Money 100,
        /// F_Qty 2, P1 of 80 and 3 units, P2 of 30 and 1 unit. IsExt 1 gives 110 and 4 and passes,
        /// while IsExt 0 gives 80 and fails on money.
        /// </summary>
        internal static bool CheckRulesMontyQty(SP_Rules rule, Product[] prolist, LoginInfo linfo)
        {
            bool _ischeck = true;
           
            SelectedProductCount _count = getRules_SelectedProductCount(rule, prolist, linfo);
            float _fmoney = 0;
            int _fqty = 0;
            if (rule.IsExt == 1)
            {
                _fmoney = _count.P1_Money + _count.P2_Money;
                _fqty = _count.P1_Qty + _count.P2_Qty;
            }
            else
            {
                _fmoney = _count.P1_Money;
                _fqty = _count.P1_Qty;
            }
            if ( _fmoney < rule.F_Money || _fqty < rule.F_Qty )
            {
                _ischeck = false;
            }
            return _ischeck;
        }
        /// <summary>
        /// For each rule with a positive Discount, adds the covered money times Discount.
        /// IsAllDiscount 1 covers every order line; otherwise only the lines getRules_Products
        /// keeps are counted. IsExt 1 adds P2 money to P1 money. Example: Discount 0.1 over P1
        /// money of 200 adds 20. Null rules or lines give 0.
        /// </summary>
        internal static float getRules_OrderDescMoney(SP_Rules[] rules, Product[] prolist)
        {
            float _money = 0;
            if (rules != null && prolist != null)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    if (rules[i].Discount > 0)
                    {
                        SelectedProductCount _objcount = new SelectedProductCount();
                        if (rules[i].IsAllDiscount == 1)
                        {
                            _objcount = new SelectedProductCount(prolist);
                        }
                        else
                        {
                            _objcount = new SelectedProductCount(getRules_Products(rules[i], prolist));
                        }
                        float money = _objcount.P1_Money;
                        if (rules[i].IsExt == 1)
                        {
                            money += _objcount.P2_Money;
                        }
                        _money += (money * rules[i].Discount);
                    }
                }
            }
            return _money;
        }
        /// <summary>
        /// Reads the rule's SP_Rules_Incl_Product and SP_Rules_InclNo_Product rows, two database
        /// reads per call, and lets Sp_Rules_Product.Products_Del_Inno filter the order lines by
        /// them. A null rule or line list gives null.
        /// </summary>
        internal static Product[] getRules_Products(SP_Rules rule, Product[] prolist)
        {
            Product[] _incpr = null;
            if (rule != null && prolist != null)
            {
                SP_Rules_Incl_Product[] _inarry = Sp_Rules_Product.Select_In_ReObj(rule.RulesID);
                SP_Rules_InclNo_Product[] _inarryno = Sp_Rules_Product.Select_InNo_ReObj(rule.RulesID);
                _incpr = Sp_Rules_Product.Products_Del_Inno(prolist, _inarry, _inarryno);
            }
            return _incpr;
        }
        /// <summary>
        /// Returns zero counts unless the rule, lines and login are all present and the user's
        /// LevelID appears in the rule's UserLevelIDs.
        /// </summary>
        internal static SelectedProductCount getRules_SelectedProductCount(SP_Rules rule, Product[] prolist, LoginInfo linfo)
        {
            SelectedProductCount _count = new SelectedProductCount();
            if (rule != null && prolist != null && linfo != null && Check_RulesUserLevelID(rule.UserLevelIDs, linfo.LevelID))
            {
                /// 计算满足规则的商品总额

                _count = new SelectedProductCount(getRules_Products(rule, prolist));
            }
            return _count;
        }

        /// <summary>
        /// Copies the rule's fields into a Rules object, with IsAdd going into SelectedCount, and
        /// sets isSelected to whether LargessCount is positive. If reading or converting
        /// LargessCount throws, for example when the row has no such column, the exception is
        /// swallowed and isSelected keeps whatever value Rules gives it. The SP_Rules constructor
        /// sits outside the try, so its failures still propagate.
        /// </summary>
        internal static Rules Rules_DataToObj(DataRow dr)
        {
            Rules _obj = null;
            if (dr != null)
            {
                SP_Rules _subobj = new SP_Rules(dr);
                _obj = new Rules();
                _obj.RuelsID = _subobj.RulesID;
                _obj.RulesName = _subobj.RulesName;
                _obj.ShareRulesIDs = _subobj.ShareRulesIDs;
                _obj.SelectedCount = _subobj.IsAdd;
                _obj.IsOptional = _subobj.IsOptional;
                try
                {

                   int _larg_count = System.Convert.ToInt32(dr["LargessCount"]);
                   if (_larg_count > 0)
                   {
                       _obj.isSelected = true;
                       return _obj;
                   }
                   _obj.isSelected = false;
                }
                catch {}
            }
            return _obj;
        }
        /// <summary>
        /// Runs two passes that edit the same DataTable in place. The first fetches candidates and
        /// removes rules whose thresholds fail; the second removes rules that fail the level or
        /// product-list check.
        /// </summary>
        internal static DataTable RulesList_By_SelectedProduct(Product[] prolist, LoginInfo linfo, int FromNet)
        {

            DataTable table = RulesList_By_SelectedProduct_1(prolist, linfo, FromNet);

            return RulesList_By_SelectedProduct_2(prolist, linfo, FromNet, table);

        }

        /// <summary>
        /// Works like the overload above, but uses the given order date instead of the current
        /// time.
        /// </summary>
        internal static DataTable RulesList_By_SelectedProduct(Product[] prolist, LoginInfo linfo, int FromNet,DateTime date)
        {

            DataTable table = RulesList_By_SelectedProduct_1(prolist, linfo, FromNet,date);

            return RulesList_By_SelectedProduct_2(prolist, linfo, FromNet, table);

        }

        internal static DataTable RulesList_By_SelectedProduct_1(Product[] prolist, LoginInfo linfo, int FromNet)
        {
            return RulesList_By_SelectedProduct_1(prolist,linfo,FromNet,DateTime.Now);
        }

        /// <summary>
        /// linfo is dereferenced without a null check, so it must not be null. The query gets
        /// totals over all the lines, and CheckRulesMontyQty then re-checks each rule against only
        /// the lines that rule covers.
        /// </summary>
        internal static DataTable RulesList_By_SelectedProduct_1(Product[] prolist, LoginInfo linfo, int FromNet ,DateTime date)
        {
            DataTable table = null;
            SelectedProductCount _count = new SelectedProductCount(prolist);
            Datas.Proc.Parameter.Select_RulesList_By_SelectedProduct para = new Datas.Proc.Parameter.Select_RulesList_By_SelectedProduct();
            para.P1_Money = _count.P1_Money;
            para.P1_Qty = _count.P1_Qty;
            para.P2_Money = _count.P2_Money;
            para.P2_Qty = _count.P2_Qty;
            para.FromNet = FromNet;
            para.orderdate = date;
            para.UserLevelID = linfo.LevelID;
            table = Datas.Proc.Select.Select_RulesList_By_SelectedProduct(para);

            if (table != null && table.Rows.Count > 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    SP_Rules dobj = new SP_Rules(table.Rows[i]);
                    if (!CheckRulesMontyQty(dobj, prolist, linfo))
                    {
                        // RemoveAt shifts the later rows down, so i steps back to examine the row
                        // that moved into slot i.
                        table.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Reads each remaining rule's product rows again, two reads per row.
        /// </summary>
        internal static DataTable RulesList_By_SelectedProduct_2(Product[] prolist, LoginInfo linfo, int FromNet, DataTable table)
        { 
             if (table != null && table.Rows.Count > 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    SP_Rules dobj = new SP_Rules(table.Rows[i]);
                    SP_Rules_Incl_Product[] _inclobj = Sp_Rules_Product.Select_In_ReObj(dobj.RulesID);
                    SP_Rules_InclNo_Product[] _innoobj = Sp_Rules_Product.Select_InNo_ReObj(dobj.RulesID);
                    // The level is checked again here because CheckRulesMontyQty only zeroes the
                    // counts for a disallowed level, which lets a rule with zero thresholds
                    // through the first pass.
                    if (!Check_RulesUserLevelID(dobj.UserLevelIDs, linfo.LevelID) || !Sp_Rules_Product.Products_Check_Inno(prolist, _inclobj, _innoobj))
                    {
                        table.Rows.RemoveAt(i);
                        i--;
                    }
                }
            }
            return table;
        }


        /// <summary>
        /// Returns the first matching row only, or null when there is none.
        /// </summary>
        internal static SP_Rules Select(int RulesID)
        {
            SP_Rules obj = null;
            DataTable table = Datas.DataLayer.DBOper.SP_Rules.Select("RulesID=" + RulesID);
            if (table != null && table.Rows.Count > 0)
            {
                obj = new SP_Rules(table.Rows[0]);
            }
            return obj;
        }

        /// <summary>
        /// RulesIDs passes through StringOper.SqlSafeString before it goes into the IN list.
        /// Results are sorted by IsSPDesc ascending, then IsAdd and Order_Value descending. Returns
        /// null for empty input or when no rows are found.
        /// </summary>
        internal static SP_Rules[] Select(string RulesIDs)
        {
            SP_Rules[] objS = null;
            if (RulesIDs != null && RulesIDs != "")
            {
                string _sqlwhere = "RulesID in(" + StringOper.SqlSafeString(RulesIDs, true) + ")";
                string _sqlsort = "IsSPDesc asc,IsAdd desc,Order_Value desc";
                DataTable table = Datas.DataLayer.DBOper.SP_Rules.Select(_sqlwhere, _sqlsort);
                if (table == null || table.Rows.Count <= 0)
                {
                    return objS;
                }
                objS = new SP_Rules[table.Rows.Count];
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    objS[i] = new SP_Rules(table.Rows[i]);
                }
            }
            return objS;
        }

        /// <summary>
        ///带参数规则排序
        /// </summary>
        /// <param name="RulesIDs"></param> 
        /// <returns></returns>
        internal static SP_Rules[] SelectWithParamSort(string RulesIDs) {

            // Keeps the order of the IDs in RulesIDs instead of sorting: slot i holds the rule for
            // the i-th ID, and stays null when that ID has no row. Example: "7,3,9" with no row
            // for 3 gives rule 7, null, rule 9.
            SP_Rules[] objS = null;
            if (RulesIDs != null && RulesIDs != "")
            {
                string _sqlwhere = "RulesID in(" + StringOper.SqlSafeString(RulesIDs, true) + ")";               
                DataTable table = Datas.DataLayer.DBOper.SP_Rules.Select(_sqlwhere);
                string[] _arry = RulesIDs.Split(new string[]{","},StringSplitOptions.RemoveEmptyEntries);
                objS = new SP_Rules[_arry.Length];
                for (int i = 0; i < _arry.Length; i++)
                {
                    if (_arry[i].Trim().Length > 0)
                    {
                        // DataTable.Select filters the loaded rows in memory, so the database is
                        // read only once. A whitespace-only entry is skipped and leaves its slot
                        // null.
                        DataRow[] rows = table.Select("RulesID=" + _arry[i].Trim());
                        if (rows.Length > 0)
                        {
                            objS[i] = new SP_Rules(rows[0]);
                        }
                    }
                }
            }
            return objS;
        }
    }
}
