/*
 * Names the SP_Rules_Incl_Product table and its six columns as string constants, each holding
 * exactly the text of its own name.
 */
namespace Selnotec.SalePromotion.Datas.DataLayer.DataMap
{
    public class SP_Rules_Incl_Product
    {
        public const string F_Money = "F_Money";
        public const string F_Qty = "F_Qty";
        public const string IsACate = "IsACate";
        public const string IsAnd = "IsAnd";
        public const string ProductID = "ProductID";
        public const string RulesID = "RulesID";
        public const string __TableName = "SP_Rules_Incl_Product";
    }
}
