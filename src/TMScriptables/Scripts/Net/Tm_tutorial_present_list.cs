/*
 * Holds Tm_tutorial_present_list_list rows that Parse fills through MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_tutorial_present_list : IMsgPack{
		public Tm_tutorial_present_list_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_tutorial_present_list_list>(obj);
		}
	}
}
