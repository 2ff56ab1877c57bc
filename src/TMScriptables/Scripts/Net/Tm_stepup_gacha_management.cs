/*
 * Holds step-up gacha management rows that Parse fills through MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_stepup_gacha_management : IMsgPack{
		public Tm_stepup_gacha_management_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_stepup_gacha_management_list>(obj);
		}
	}
}
