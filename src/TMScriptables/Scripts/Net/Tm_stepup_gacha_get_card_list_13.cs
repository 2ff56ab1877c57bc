/*
 * Wraps Tm_stepup_gacha_get_card_list_13_list rows built by Parse through
 * MsgPackHelper.ParseArrayList into items.
 */
namespace PELDETRO.Net{
	public class Tm_stepup_gacha_get_card_list_13 : IMsgPack{
		public Tm_stepup_gacha_get_card_list_13_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_get_card_list_13_list>(obj);
		}
	}
}
