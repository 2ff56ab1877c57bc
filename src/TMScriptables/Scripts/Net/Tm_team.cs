/*
 * Holds Tm_team_list rows that Parse fills through MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_team : IMsgPack{
		public Tm_team_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_team_list>(obj);
		}
	}
}
