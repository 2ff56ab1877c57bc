/*
 * Wraps Tm_stepup_gacha_get_card_list_24_list rows built by Parse through
 * MsgPackHelper.ParseArrayList into items.
 */
namespace PELDETRO.Net{
	public class Tm_stepup_gacha_get_card_list_24 : IMsgPack{
		public Tm_stepup_gacha_get_card_list_24_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_get_card_list_24_list>(obj);
		}
	}
}
