/*
 * Names the SP_Rules_InclNo_Product table and its ProductID and RulesID columns as string
 * constants.
 */
namespace Selnotec.SalePromotion.Datas.DataLayer.DataMap
{
    public class SP_Rules_InclNo_Product
    {
        public const string ProductID = "ProductID";
        public const string RulesID = "RulesID";
        public const string __TableName = "SP_Rules_InclNo_Product";
    }
}
