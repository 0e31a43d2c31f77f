/*
 * Holds an ErrorInfo and an order discount amount; a new instance has a non-null Einfo and zero
 * discount.
 */
namespace Selnotec.SalePromotion.StaticClass
{
    public class ReturnObject
    {
        public ErrorInfo Einfo;
        public double OrderDescMoney;

        public ReturnObject()
        {
            this.Einfo = new ErrorInfo();
            this.OrderDescMoney = 0.0;
        }
    }
}
