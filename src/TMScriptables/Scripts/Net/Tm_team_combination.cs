/*
 * Holds Tm_team_combination_list rows that Parse fills through MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_team_combination : IMsgPack{
		public Tm_team_combination_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_team_combination_list>(obj);
		}
	}
}
