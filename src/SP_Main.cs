/*
 * Checks a customer's chosen promotion rules and gift selections against the products in an order,
 * and lists the rules an order or a product can join. Each public entry first converts the
 * incoming products through Sp_Rules_Product.ChangeClothesCode2ProductCode, then loads rules
 * through Sp_Rules. Results come back in an ErrorInfo whose IsError stays true while checks pass
 * and is set false, with a message, on the first failure. getRetruns validates every rule before
 * computing the order discount, and getRulesList fills each listed rule's gift-set count through
 * initLargess_Count.
 */
using System;
using System.Data;

using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using Selnotec.SalePromotion.StaticClass;
using Selnotec.SalePromotion.RulesLogic;
using Selnotec.SalePromotion.Datas.Proc.Parameter;
using Selnotec.SalePromotion.Datas.Proc;

namespace Selnotec.SalePromotion
{
    /// <summary>
    /// 用于进行计算优惠活动的主类
    /// </summary>
    public class SP_Main
    {
        /// <summary>
        /// 1 内网
        /// 2 外网
        /// </summary>
        public int IsFromNet; 
        /// <summary>
        /// 用于进行计算优惠活动的主类
        /// </summary>
        public SP_Main(int IsFromNet)
        {
            // This is the only instance state; getProductRules and getRulesList send it to their
            // queries as FromNet.
            this.IsFromNet = IsFromNet;
        }
        #region 检查用户选中的赠品是否规则
        /// <summary>
        /// 检查用户选中的赠品是否规则
        /// </summary>
        /// <param name="RuelsID"></param>
        /// <param name="proLaListIn"></param>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <returns></returns>
        public ErrorInfo CheckSelect_Largess( int RuelsID, 
                Product_Largess[] proLaListIn, 
                Product[] prolistIn, 
                LoginInfo linfo)
        {
            // A missing rule yields null and is reported by the overload below as code 91.
            SP_Rules rule = Sp_Rules.Select(RuelsID);
            return CheckSelect_Largess(rule, proLaListIn, prolistIn, linfo);
        }
        /// <summary>
        ///检查用户选中的赠品是否规则
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="proLaListIn"></param>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <returns></returns>
        public ErrorInfo CheckSelect_Largess(  SP_Rules rule, 
                Product_Largess[] proLaListIn, 
                Product[] prolistIn, 
                LoginInfo linfo)
        {
            // Every later comparison uses these converted arrays, not the arrays the caller passed
            // in.
            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);
            Product_Largess[] proLaList = Sp_Rules_Product.ChangeClothesCode2ProductCode(proLaListIn);

            // A new ErrorInfo starts as success, with IsError true and code 0. Each later step
            // runs only while IsError is still true, so the caller sees the code and message of
            // the first failure.
            ErrorInfo Einfo = new ErrorInfo();
            // A null or empty gift list skips every check and returns success, even when rule is
            // null.
            if ((proLaList != null) && (proLaList.Length > 0))
            {
                if (rule == null)
                {
                    Einfo.IsError = false;
                    Einfo.ErrorCode = 91;
                    Einfo.StrErrorInfo = "规则为空，不能验证所选赠品是否正确！";
                    return Einfo;
                }
                if ((proLaList == null) || (proLaList.Length == 0))
                {
                    return Einfo;
                }
                if (proLaList[0] == null)
                {
                    Einfo.IsError = false;
                    Einfo.ErrorCode = 9;
                    Einfo.StrErrorInfo = "赠品为空，无法检查。";
                    return Einfo;
                }
                // The first gift's group is the reference. Every other selected gift must carry
                // the same GroupInt, or the check fails with code 11; a null entry fails with code
                // 9.
                int proLaListID = proLaList[0].GroupInt;
                // ProLatgCNT is the total Qty of the selected gifts, and proResultCount becomes
                // the largest Qty any defined gift in the group allows. proLaResultCount is the
                // number of gift sets, and stays 1 unless it is computed below.
                int ProLatgCNT = 0;
                int proLaResultCount = 1;
                int proResultCount = 0;

                for (int i = 1; (i < proLaList.Length) && (Einfo.IsError); i++)
                {
                    if (proLaList[i] == null)
                    {
                        Einfo.IsError = false;
                        Einfo.ErrorCode = 9;
                        Einfo.StrErrorInfo = "赠品为空，无法检查。";
                        break;
                    }
                    if (proLaListID != proLaList[i].GroupInt)
                    {
                        Einfo.IsError = false;
                        Einfo.ErrorCode = 11;
                        Einfo.StrErrorInfo = "只能选择同一个组的赠品";
                        break;
                    }
                }

                if (Einfo.IsError)
                {
                    // Loads the gifts defined for this rule and the chosen group. If none are
                    // found, the check fails with code 12 and the remaining gift checks are
                    // skipped.
                    Datas.DataLayer.DataClasses.SP_Rules_Largess[] rules_Largess = RulesLogic.SP_Rules_Largess.Select(rule.RulesID, proLaListID);
                    if ((rules_Largess == null) || (rules_Largess.Length == 0))
                    {
                        Einfo.IsError = false;
                        Einfo.ErrorCode = 12;
                        Einfo.StrErrorInfo = "没有可选择的赠品！";
                    }
                    int n = -1;
                    if (Einfo.IsError)
                    {
                        for (int i = 0; i < proLaList.Length; i++)
                        {
                            // The quantity is added before matching, but the total is used only
                            // when every gift matched.
                            ProLatgCNT += proLaList[i].Qty;
                            n = -1;
                            for (int j = 0; j < rules_Largess.Length; j++)
                            {
                                // A selected gift matches when a defined ProductID is a
                                // case-insensitive prefix of the selected ProductID; for example,
                                // a defined "ab12" matches "AB12-XL". A gift with no match fails
                                // with code 13.
                                if (proLaList[i].ProductID.Length >= rules_Largess[j].ProductID.Length)
                                {
                                    if (rules_Largess[j].ProductID.ToLower() == proLaList[i].ProductID.Substring(0, rules_Largess[j].ProductID.Length).ToLower())
                                    {
                                        n = 1;
                                        break;
                                    }
                                }
                            }
                            if (n == -1)
                            {
                                Einfo.IsError = false;
                                Einfo.ErrorCode = 13;
                                Einfo.StrErrorInfo = "所选赠品与规定的赠品不符！";
                                break;
                            }
                        }
                    }
                    if (Einfo.IsError)
                    {
                        for (int i = 0; i < rules_Largess.Length; i++)
                        {
                            proResultCount = Math.Max(proResultCount, rules_Largess[i].Qty);
                        }
                        // Gifts chosen while no defined gift allows a positive Qty fail with code
                        // 12. With nothing chosen in quantity, the set count stays 1.
                        if ((proResultCount <= 0) && (ProLatgCNT > 0))
                        {
                            Einfo.IsError = false;
                            Einfo.ErrorCode = 12;
                            Einfo.StrErrorInfo = "没有可选择的赠品！";
                        }
                        else if (proResultCount > 0)
                        {
                            // This is ceiling division: 5 gifts against a largest Qty of 2 gives 5
                            // / 2 = 2 with remainder 1, so 3 sets.
                            proLaResultCount = ProLatgCNT / proResultCount;
                            if (ProLatgCNT % proResultCount > 0)
                            {
                                proLaResultCount++;
                            }
                            // More than one set passes only when IsAdd is 1 and the purchase
                            // reaches F_Money and F_Qty multiplied by the set count. Otherwise n
                            // becomes 0 and the check fails with code 14.
                            if (proLaResultCount > 1)
                            {
                                if (rule.IsAdd == 1)
                                {
                                    SelectedProductCount selectcnt = Sp_Rules.getRules_SelectedProductCount(rule, prolist, linfo);
                                    // For example, F_Money 100 and F_Qty 2 with 3 sets need at
                                    // least 300 in money and 6 items.
                                    float deal_money = rule.F_Money * proLaResultCount;
                                    int deal_Qty = rule.F_Qty * proLaResultCount;
                                    float result_Money = 0F;
                                    int result_Qty = 0;

                                    if (rule.IsExt == 1)
                                    {
                                        result_Money = selectcnt.P1_Money + selectcnt.P2_Money;
                                        result_Qty = selectcnt.P1_Qty + selectcnt.P2_Qty;
                                    }
                                    else
                                    {
                                        result_Money = selectcnt.P1_Money;
                                        result_Qty = selectcnt.P1_Qty;
                                    }
                                    if ((result_Money < deal_money) || (result_Qty < deal_Qty))
                                    {
                                        n = 0;
                                    }
                                }
                                else
                                {
                                    n = 0;
                                }
                                if (n == 0)
                                {
                                    Einfo.IsError = false;
                                    Einfo.ErrorCode = 14;
                                    Einfo.StrErrorInfo = "所选赠品数量不正确！";
                                }
                            }
                        }
                    }
                }

                // Even after the gift checks pass, the purchased products must still meet the
                // rule's money and quantity condition, or the result is code 21.
                if ((Einfo.IsError) && (!Sp_Rules.CheckRulesMontyQty(rule, prolist, linfo)))
                {
                    Einfo.IsError = false;
                    Einfo.ErrorCode = 21;
                    Einfo.StrErrorInfo = "所购买的商品不满足促销规则";
                }
                if (Einfo.IsError)
                {
                    // The rule's included and excluded product lists are checked against the
                    // purchase, with the set count passed along; a failure gives code 22.
                    SP_Rules_Incl_Product[] rules_Incl = Sp_Rules_Product.Select_In_ReObj(rule.RulesID);
                    SP_Rules_InclNo_Product[] rules_InclNo = Sp_Rules_Product.Select_InNo_ReObj(rule.RulesID);
                    if (!Sp_Rules_Product.Products_Check_Inno(prolist, rules_Incl, rules_InclNo, proLaResultCount))
                    {
                        Einfo.IsError = false;
                        Einfo.ErrorCode = 22;
                        Einfo.StrErrorInfo = "所选赠品与购买的商品不满足促销规则";
                    }
                }
            }
            return Einfo;
        }
        #endregion
        #region 用于初始化赠品选择数量
        /// <summary>
        /// 用于初始化赠品选择数量
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <returns></returns>
        internal Rules[] initLargess_Count(Rules[] rules, Product[] prolistIn, LoginInfo linfo)
        {
            // Sets how many gift sets each rule can give. The purchase totals are divided by the
            // rule's money and quantity thresholds, and the smaller whole quotient is used. The
            // array is changed in place and also returned.
            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);
            if (rules != null && rules.Length > 0)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    // Rules whose SelectedCount is not 1 are left unchanged, as are rules that
                    // Sp_Rules.Select does not return.
                    if (rules[i].SelectedCount == 1)
                    {
                        SP_Rules rule=Sp_Rules.Select(rules[i].RuelsID);
                        if (rule != null)
                        {
                            SelectedProductCount selectcnt = Sp_Rules.getRules_SelectedProductCount(rule, prolist, linfo);
                            float result_Money = 0F;
                            int result_Qty=0;
                            if (rule.IsExt == 1)
                            {
                                result_Money = selectcnt.P1_Money + selectcnt.P2_Money;
                                result_Qty = selectcnt.P1_Qty + selectcnt.P2_Qty;
                            }
                            else
                            {
                                result_Money = selectcnt.P1_Money;
                                result_Qty = selectcnt.P1_Qty;
                            }
                            int SelectedCount=1;
                            // For example, money 350 and quantity 5 against F_Money 100 and F_Qty
                            // 2 give 3 and 2, so the count is 2. A threshold of 0 or less is
                            // ignored, and if neither threshold is positive the count stays 1.
                            if(rule.F_Money>0 && rule.F_Qty>0)
                            {
                                // The cast truncates the money quotient, so 299 against 100 gives
                                // 2.
                                if((int)(result_Money/rule.F_Money) < result_Qty / rule.F_Qty)
                                {
                                    SelectedCount=(int)(result_Money/rule.F_Money);
                                }
                                else
                                {
                                    SelectedCount=result_Qty / rule.F_Qty;
                                }
                            }
                            else
                            {
                                if(rule.F_Money>0)
                                {
                                    SelectedCount=(int)(result_Money/rule.F_Money);
                                }
                                else
                                {
                                    if(rule.F_Qty>0)
                                    {
                                        SelectedCount=result_Qty/rule.F_Qty;
                                    }
                                }
                            }
                            // Only counts above 1 are written, so a purchase below one threshold
                            // never lowers the count to 0.
                            if (SelectedCount > 1)
                            {
                                rules[i].SelectedCount = SelectedCount;
                            }
                        }
                    }
                }
            }
            return rules;
        }
        #endregion

        /// <summary>
        /// 用于检查商品是否满足相关规则
        /// </summary>
        /// <param name="prolistIn"></param>
        /// <param name="proLaListIn"></param>
        /// <param name="linfo"></param>
        /// <param name="SelectedRulesIDs"></param>
        /// <returns></returns>
        public ErrorInfo CheckSelected(Product[] prolistIn, LoginInfo linfo,
                        string SelectedRulesIDs, System.Collections.ArrayList proLaListIn)
        {
            // proLaListIn holds one Product_Largess[] for each selected rule, in the order
            // SelectWithParamSort returns the rules, and the two counts must match.
            ErrorInfo st = new ErrorInfo();


            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);

            // Rules are loaded before the null check; no rule selected gives an empty list.
            SP_Rules[] rules = Sp_Rules.SelectWithParamSort(SelectedRulesIDs) ?? new SP_Rules[0];
            // With no gift list, the check succeeds only if no rule IDs were passed. These count
            // failures set only the message and leave ErrorCode at 0.
            if (proLaListIn == null)
            {
                if (string.IsNullOrEmpty(SelectedRulesIDs))
                {
                    return st;
                }
                else
                {
                    st.IsError = false;
                    st.StrErrorInfo = "错误：已选赠品组数与已选规则数不一致";
                    return st;
                }
            }
            else
            {
                if (proLaListIn.Count != rules.Length)
                {
                    st.IsError = false;
                    st.StrErrorInfo = "错误：已选赠品组数与已选规则数不一致";
                    return st;
                }
                else
                {
                    // Zero groups with zero rules is success. Otherwise the already loaded rules
                    // go to the internal overload.
                    if (proLaListIn.Count == 0)
                    {
                        return st;
                    }
                    else
                        return CheckSelected(prolist, linfo, rules, proLaListIn); 
                }
            }
            
        }

        /// <summary>
        /// 用于检查商品是否满足相关规则
        /// </summary>
        /// <param name="prolistIn"></param>
        /// <param name="proLaListIn"></param>
        /// <param name="linfo"></param>
        /// <param name="rules"></param>
        /// <returns></returns>
        internal ErrorInfo CheckSelected(Product[] prolistIn, LoginInfo linfo,
                        SP_Rules[] rules,System.Collections.ArrayList proLaListIn)
        {

            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);

            ErrorInfo st = new ErrorInfo();
            // A null rule array counts as empty, so getRetruns can pass the SelectWithParamSort
            // result directly.
            rules = rules ?? new SP_Rules[0];
            if (proLaListIn == null)
            {
                if (rules.Length == 0)
                {
                    return st;
                }
                else
                {
                    st.IsError = false;
                    st.StrErrorInfo = "错误：已选赠品组数与已选规则数不一致";
                    return st;
                }
            }
            else
            {
                if (proLaListIn.Count != rules.Length)
                {
                    st.IsError = false;
                    st.StrErrorInfo = "错误：已选赠品组数与已选规则数不一致";
                    return st;
                }
                else
                {
                    if (proLaListIn.Count == 0)
                    {
                        return st;
                    }
                    else
                    {
                        // proTemp starts as the whole purchase. After each passing rule with
                        // IsSPDesc equal to 1, it becomes the leftover products returned by
                        // Products_Del_Use, so later rules see only that remainder.
                        Product[] proTemp = prolist;
                        for (int i = 0; ((i < rules.Length)); i++)
                        {
                            if (proLaListIn.Count <= i)
                            {
                                return st;
                            }
                            // Each element is cast to Product_Largess[]; an element of another
                            // type throws InvalidCastException.
                            Product_Largess[] proLargess =Sp_Rules_Product.ChangeClothesCode2ProductCode((Product_Largess[])proLaListIn[i]);

                            // The first failing rule ends the loop. Its message is prefixed with
                            // the rule's name, or only with the error label when the rule entry is
                            // null.
                            st = CheckSelect_Largess(rules[i], proLargess, proTemp, linfo);
                            if (!st.IsError)
                            {
                                if (rules[i] != null)
                                {
                                    st.StrErrorInfo = "" + rules[i].RulesName + "错误：" + st.StrErrorInfo;
                                }
                                else
                                {
                                    st.StrErrorInfo = "错误：" + st.StrErrorInfo;
                                }

                                return st;
                            }
                            if (rules[i] != null && rules[i].IsSPDesc == 1)
                            {
                                Return_Products_Check check = Sp_Rules_Product.Products_Del_Use(rules[i], proTemp, proLargess);
                                if (check.isOk)
                                {
                                    proTemp = check.pros;
                                }
                                else
                                {
                                    // This failure keeps the ErrorCode from the passing
                                    // CheckSelect_Largess call, which is 0.
                                    st.IsError = false;
                                    st.StrErrorInfo = "" + rules[i].RulesName + "错误：在计算规则的时候出错：所选赠品和规则不相符";
                                    return st;
                                }
                            }
                        }
                        // Every rule passed, so st is the last rule's success result.
                        return st;
                    }
                }
            }
        }

                /// <summary>
        /// 根据商品的ID取得该商品可能参加的优惠活动名称
        /// </summary>
        /// <param name="ProductID"></param>
        /// <returns></returns>
        public Rules[] getProductRules(string ProductID)
        {
            // Uses the current time, so only rules whose B_Date to E_Date range includes now are
            // returned.
            return getProductRules(ProductID, DateTime.Now);
        }

        /// <summary>
        /// 根据商品的ID取得该商品可能参加的优惠活动名称
        /// </summary>
        /// <param name="ProductID"></param>
        /// <param name="date">用于优惠活动的时间，用于筛选优惠活动名称</param>
        /// <returns></returns>
        public Rules[] getProductRules(string ProductID,DateTime date)
        {
            // Returns null when the product query gives no rows. When rows exist but none pass the
            // date filter, it returns an empty array.
            Rules[] rulesList = null;

            Select_Product_Rules param = new Select_Product_Rules();
            param.ProductID = ProductID;
            param.FromNet = IsFromNet;
            DataTable dt = Datas.Proc.Select.Select_Product_Rules(param);

            if ((dt != null) && (dt.Rows.Count > 0))
            {
                DataRow[] drs;
                // A date at or before this cutoff, such as DateTime.MinValue, turns the date
                // filter off. Otherwise a row is kept when B_Date <= date <= E_Date, inclusive at
                // both ends.
                if(date>new DateTime(1751, 1, 2))
                {
                    drs=
                        dt.Select("B_Date<='"+date+"' and E_Date>='"+date+"'");
                }
                else
                {
                    drs = dt.Select();
                }
                rulesList = new Rules[drs.Length];
                for (int i = 0; (i < rulesList.Length); i++)
                {
                    rulesList[i] = Sp_Rules.Rules_DataToObj(drs[i]);
                }
            }
            return rulesList;
        }


        /// <summary>
        /// 获取促销优惠计算后的结果
        /// </summary>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <param name="SelectedRulesIDs"></param>
        /// <param name="proLaListIn">已选赠品组，为赠品对象组[],对象（Product_Largess）属性有：GroupInt,ProductID,Qty;</param>
        /// <returns></returns>
        public ReturnObject getRetruns(Product[] prolistIn, LoginInfo linfo, 
                                        string SelectedRulesIDs,System.Collections.ArrayList proLaListIn)
        {
            // The discount is computed only after every selected rule and gift group passes
            // validation, and only when SelectWithParamSort returned an array.
            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);

            ReturnObject robj=new ReturnObject();
            SP_Rules[] rules = Sp_Rules.SelectWithParamSort(SelectedRulesIDs);
            robj.Einfo = CheckSelected(prolist, linfo, rules, proLaListIn);
            if (robj.Einfo.IsError)
            {
                if (rules != null )
                {
                    try
                    {
                        robj.OrderDescMoney = Sp_Rules.getRules_OrderDescMoney(rules, prolist);
                    }
                    catch
                    {
                        // Any exception from the discount computation becomes code 91 instead of
                        // propagating, and OrderDescMoney is not assigned.
                        robj.Einfo.IsError = false;
                        robj.Einfo.ErrorCode = 91;
                        robj.Einfo.StrErrorInfo = "找不到对应的促销规则，无法计算打折的金额！";
                    }
                }
            }
            return robj;
        }




        /// <summary>
        /// 获取当前可使用的促销规则
        /// </summary>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <returns></returns>
        public Rules[] getRulesList(Product[] prolistIn, LoginInfo linfo)
        {
            // Uses the current time as the order date.
            return getRulesList(prolistIn, linfo, DateTime.Now);
        }

        /// <summary>
        /// 获取时间段内当前可使用的促销规则
        /// </summary>
        /// <param name="prolistIn"></param>
        /// <param name="linfo"></param>
        /// <param name="date">订单时间</param>
        /// <returns></returns>
        public Rules[] getRulesList(Product[] prolistIn, LoginInfo linfo, DateTime date)
        {
            Product[] prolist = Sp_Rules_Product.ChangeClothesCode2ProductCode(prolistIn);
            
            Rules[] rulesList = null;

            // Finds the rules that apply to the converted products, the login and IsFromNet on the
            // given date.
            DataTable dtRules = Sp_Rules.RulesList_By_SelectedProduct(prolist, linfo, IsFromNet,date);

            if ((dtRules != null) && (dtRules.Rows.Count > 0))
            {
                rulesList = new Rules[dtRules.Rows.Count];
                for (int i = 0; (i < rulesList.Length); i++)
                {
                    rulesList[i] = Sp_Rules.Rules_DataToObj(dtRules.Rows[i]);
                }
                // initLargess_Count writes into rulesList itself, so its return value is not
                // needed. It gets prolistIn because it converts the products itself.
                initLargess_Count(rulesList, prolistIn, linfo);

            }
            // Returns null, not an empty array, when no rule applies.
            return rulesList;
        }

        /// <summary>
        /// 查询赠品组，包括 RulesID,GroupInt,Qty；
        /// </summary>
        /// <param name="RulesID">规则的编号</param>
        /// <returns></returns>
        public Product_Largess_Row[] getSelect_Largess(int RulesID)
        {
            return RulesLogic.SP_Rules_Largess.Select(RulesID);
        }

    }
}
