/*
 * Plain data holder for one rule's id, name and selection state.
 */
namespace Selnotec.SalePromotion.StaticClass
{
	public class Rules
	{
		public bool isSelected=false;
		public int RuelsID=0;
		public string RulesName;
		public int SelectedCount=0;
		public string ShareRulesIDs;
        public bool IsOptional;
	}
}
