/*
 * Names the SP_Rules_Largess table and its columns as string constants, so SQL text and DataRow
 * lookups can share one spelling of each name.
 */
namespace Selnotec.SalePromotion.Datas.DataLayer.DataMap
{
    /// <summary>
    /// SP_Rules_Largess
	/// </summary>
    public class SP_Rules_Largess
	{       
        public const string __TableName = "SP_Rules_Largess";
		public const string RulesID = "RulesID";  
		public const string GroupInt = "GroupInt";  
		public const string ProductID = "ProductID";  
		public const string ProductDesc = "ProductDesc";  
		public const string Qty = "Qty";  
		public const string Price = "Price";   
		
    }
}
