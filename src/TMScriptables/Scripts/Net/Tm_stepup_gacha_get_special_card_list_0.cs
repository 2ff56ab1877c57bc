/*
 * Wraps Tm_stepup_gacha_get_special_card_list_0_list rows that Parse builds through
 * MsgPackHelper.ParseArrayList into items.
 */
namespace PELDETRO.Net{
	public class Tm_stepup_gacha_get_special_card_list_0 : IMsgPack{
		public Tm_stepup_gacha_get_special_card_list_0_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_get_special_card_list_0_list>(obj);
		}
	}
}
