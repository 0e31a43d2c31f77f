/*
 * Carries a user's level, type and ID; rule filtering reads LevelID.
 */
namespace Selnotec.SalePromotion.StaticClass
{
    public class LoginInfo
    {
        public int LevelID = 0;
        public int User_Type = 0;
        public int UserID = 0;

    }
}
