/*
 * Holds one largess entry in memory (group, product, quantity and price) and lets it be duplicated
 * through ICloneable.
 */
using System;
using Selnotec.SqlProc.Parameter;

namespace Selnotec.SalePromotion.StaticClass
{
	/// <summary>
	/// Product_Largess 的摘要说明
	/// </summary>
	public class Product_Largess : ICloneable
	{
		public int GroupInt;
		public float Price;
		public string ProductID;
		public string ProductCode;
		public int Qty;
		private int RulesID = 0;

		public Product_Largess()
		{
		}
		//附品主题
		public Product_Largess(int RulesID, string ProductID, int Qty, float Price)
		{
			this.RulesID = RulesID;
			this.ProductID = ProductID;
			this.Qty = Qty;
			this.Price = Price;
			// An entry built with this constructor always starts in group 1.
			this.GroupInt = 1;
		}
		//克隆新的附品
		private Product_Largess BuildNewLargess(int GroupInt, string ProductID, int Qty, float Price)
		{
			Product_Largess _obj = new Product_Largess();
			_obj.GroupInt = GroupInt;
			_obj.ProductID = ProductID;
			_obj.Qty = Qty;
			_obj.Price = Price;
			return _obj;
		}
		#region ICloneable 成员

		public object Clone()
		{
			// The copy carries GroupInt, ProductID, Qty and Price only; in the clone, RulesID
			// stays 0 and ProductCode stays null.
			return BuildNewLargess(this.GroupInt, this.ProductID, this.Qty, this.Price);
		}

		#endregion
	}
}
