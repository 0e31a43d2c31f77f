/*
 * Loads a rule's gift rows through the SP_Rules_Largess data operations, sorted by Qty descending,
 * and matches order gift lines against them. getSelectLargessInt loads the rows with the
 * single-argument Select, then compares each order line with them by GroupInt and ProductID
 * prefix. Both Select overloads return null rather than an empty array when the query finds no
 * rows, so callers must check for null.
 */
using System;
using Selnotec.SalePromotion.StaticClass;
using Selnotec.SalePromotion.Datas.DataLayer;
using Selnotec.SalePromotion.Datas.DataLayer.DataClasses;
using System.Data;

namespace Selnotec.SalePromotion.RulesLogic
{
    public class SP_Rules_Largess
    {
        public SP_Rules_Largess()
        { 
        
        }


        /// <summary>
        /// Free-gift picks allowed: the first order gift line whose ProductID starts with a rule
        /// ProductID (case-insensitive) in the same GroupInt gives Qty divided by the rule Qty.
        /// Integer division rounds down: 7/3 gives 2. A rule Qty of 0, or no match, gives 0.
        /// </summary>
        internal static int getSelectLargessInt(Product_Largess[] prolaList, int RulesID)
        {
            int _count = 0;
            Datas.DataLayer.DataClasses.SP_Rules_Largess[] _largess = Select(RulesID);
            // A null from Select, meaning the rule has no gift rows, or a null order list leaves
            // the count at 0.
            if( _largess != null && prolaList != null)
            {
                bool IsExec = true;
                // IsExec stops the outer loop after the first match. The inner break alone would
                // leave only the inner loop, and a later order line could then overwrite _count.
                for( int i=0;i<prolaList.Length && IsExec; i++)
                {
                    // Rule rows arrive sorted by Qty descending, so when several rule rows match
                    // one line, the one with the largest Qty wins and gives the smallest quotient.
                    for( int j=0;j<_largess.Length;j++)
                    {
                        // This length check stops Substring from throwing when the order ProductID
                        // is shorter than the rule ProductID.
                        if(prolaList[i].ProductID.Length >= _largess[j].ProductID.Length)
                        {
                            // Example: rule ProductID "ab" matches order ProductID "ABC12" when
                            // both are in the same GroupInt.
                            if(_largess[j].GroupInt == prolaList[i].GroupInt && 
                                _largess[j].ProductID.ToLower() == prolaList[i].ProductID.Substring(0,_largess[j].ProductID.Length).ToLower())
                            {
                                _count = _largess[j].Qty > 0 ? prolaList[i].Qty / _largess[j].Qty : 0;
                                IsExec = false;
                                break;
                            }
                        }
                    }
                }
            }
            return _count;
        }

        internal static Product_Largess_Row[] Select(int RulesID)
        {
            Product_Largess_Row[] poClassArry = null;
            // RulesID is an int, so the where text holds only a number. The rows come back ordered
            // by Qty descending.
            DataTable dtLargess = Datas.DataLayer.DBOper.SP_Rules_Largess.Select("RulesID=" + RulesID," Qty desc");
            if (dtLargess != null && dtLargess.Rows.Count > 0)
            {
            // The array keeps the query's order, so index 0 holds the row with the largest Qty.
            poClassArry = new Product_Largess_Row[dtLargess.Rows.Count];
                for (int i = 0; i < dtLargess.Rows.Count; i++)
                {
                    poClassArry[i] = new Product_Largess_Row(dtLargess.Rows[i]);
                }
            }
            return poClassArry;
        }

        /// <summary>
        /// The rule's rows of one gift group, larger Qty first.
        /// </summary>
        internal static Datas.DataLayer.DataClasses.SP_Rules_Largess[] Select(int RulesID,int GroupInt)
        {
            Datas.DataLayer.DataClasses.SP_Rules_Largess[] poClassArry = null;
            // Example: RulesID 5 and GroupInt 2 produce the where text RulesID=5 and GroupInt=2.
            DataTable dtLargess = Datas.DataLayer.DBOper.SP_Rules_Largess.Select("RulesID=" + RulesID + " and GroupInt=" + GroupInt," Qty desc");
            if (dtLargess != null && dtLargess.Rows.Count > 0)
            {
                poClassArry = new Datas.DataLayer.DataClasses.SP_Rules_Largess[dtLargess.Rows.Count];
                for (int i = 0; i < dtLargess.Rows.Count; i++)
                {
                    poClassArry[i] = new Datas.DataLayer.DataClasses.SP_Rules_Largess(dtLargess.Rows[i]);
                }
            }
            return poClassArry;
        }

        
       
    }
}
