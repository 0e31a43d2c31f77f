// Stand-in for the maker's helper library (Selnotec.PMethod.StringOper): the members that
// Selnotec.SalePromotion calls.
using System.Text.RegularExpressions;

namespace Selnotec.PMethod
{
    public class StringOper
    {
        /// <summary>
        /// Splits text on the separators that the regular-expression class names, such as "[,]".
        /// </summary>
        public static string[] SplitMulti(string text, string separators)
        {
            return Regex.Split(text, separators);
        }
        /// <summary>
        /// Makes text safe inside SQL: an id list such as "1,2,3" keeps only its digits, signs,
        /// commas and spaces; other text has its single quotes doubled.
        /// </summary>
        public static string SqlSafeString(string text, bool isIdList)
        {
            if (isIdList)
            {
                return Regex.Replace(text, @"[^0-9,\- ]", "");
            }
            return text.Replace("'", "''");
        }
    }
}
