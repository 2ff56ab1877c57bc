/*
 * Holds Tm_version_list_list rows that Parse fills through MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_version_list : IMsgPack{
		public Tm_version_list_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_version_list_list>(obj);
		}
	}
}
