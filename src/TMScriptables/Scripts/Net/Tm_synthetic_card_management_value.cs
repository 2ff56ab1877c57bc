/*
 * Collects synthetic card management rows, which Parse fills through MsgPackHelper.ParseArrayList
 * from the message array.
 */
namespace PELDETRO.Net{
	public class Tm_synthetic_card_management_value : IMsgPack{
		public Tm_synthetic_card_management_value_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_synthetic_card_management_value_list>(obj);
		}
	}
}
