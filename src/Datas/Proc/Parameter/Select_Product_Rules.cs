namespace Selnotec.SalePromotion.Datas.Proc.Parameter
{
    /// <summary>
    /// Parameters for looking up a product's rules.
    /// </summary>
    public class Select_Product_Rules
    {
        public int FromNet;
        public string ProductID;
    }
}
