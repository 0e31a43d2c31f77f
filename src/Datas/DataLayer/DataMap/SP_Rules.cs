namespace Selnotec.SalePromotion.Datas.DataLayer.DataMap
{
	///<summary>
	///SP_Rules
	///</summary>
	public class SP_Rules
	{
		#region Fields
		/// <summary>
		/// Column name constants for the SP_Rules table, for use when building SQL text. The
		/// trailing comments give each column's database type.
		/// </summary>
		public const string __TableName="SP_Rules";//SP_Rules
		public const string RulesID="RulesID";//int
		public const string RulesName="RulesName";//varchar(300)
		public const string F_Money="F_Money";//float
		public const string F_Qty="F_Qty";//int
		public const string UserLevelIDs="UserLevelIDs";//varchar(300)
		public const string ShareRulesIDs="ShareRulesIDs";//varchar(300)
		public const string Discount="Discount";//float
		public const string Order_Value="Order_Value";//varchar(300)
		public const string B_Date="B_Date";//datetime
		public const string E_Date="E_Date";//datetime
		public const string IsNet="IsNet";//int
		public const string IsExt="IsExt";//int
		public const string IsSPDesc="IsSPDesc";//int
		public const string IsAdd="IsAdd";//int
		public const string IsAllDiscount="IsAllDiscount";//int
		public const string Enabled="Enabled";//int
		public const string PostDate="PostDate";//datetime
		#endregion
	}
}
