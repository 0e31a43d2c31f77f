namespace Selnotec.SalePromotion.StaticClass
{
    /// <summary>
    /// Result of Products_Del_Use; isOk starts true and only an unmet threshold clears it.
    /// </summary>
    internal class Return_Products_Check
    {
        internal bool isOk;
        internal Product[] pros;

        public Return_Products_Check()
        {
            this.isOk = true;
            this.pros = null;
        }
    }
}
