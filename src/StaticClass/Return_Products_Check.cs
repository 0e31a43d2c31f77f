namespace Selnotec.SalePromotion.StaticClass
{
    /// <summary>
    /// Result of Products_Del_Use; b starts true and only an unmet threshold clears it.
    /// </summary>
    internal class Return_Products_Check
    {
        internal bool b;
        internal Product[] pros;

        public Return_Products_Check()
        {
            this.b = true;
            this.pros = null;
        }
    }
}
