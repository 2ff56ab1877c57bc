/*
 * Holds Tm_team_combination_rookie_list rows that Parse fills through
 * MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_team_combination_rookie : IMsgPack{
		public Tm_team_combination_rookie_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_team_combination_rookie_list>(obj);
		}
	}
}
