/*
 * Holds the product type codes that order lines are grouped by and the shared connection string.
 * The string is loaded from SqlConn on first use, or whenever it is null or empty, unless
 * setDBString has already set it.
 */
using Selnotec.PMethod.Sql;

namespace Selnotec.SalePromotion
{
   public  class Config
    {
        public const int Product_Type_Natu = 1;
        public const int Product_Type_Spec = 2;
        public const int Product_Type_Larg = 3;
       private static string DBString;
       internal static string getDBString()
       {
           if (DBString == null || DBString == "")
           {
               DBString = new SqlConn().getStringConnention();
           }
           return DBString;
       }
       public static void setDBString(string DBStr)
       {
           DBString = DBStr;
       }
    }
}
