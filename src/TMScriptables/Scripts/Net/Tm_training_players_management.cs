/*
 * Holds Tm_training_players_management_list rows that Parse fills through
 * MsgPackHelper.ParseArrayList.
 */
namespace PELDETRO.Net{
	public class Tm_training_players_management : IMsgPack{
		public Tm_training_players_management_list[] items;
		
		public void Parse(object[] obj){
			items = MsgPackHelper.ParseArrayList<Tm_training_players_management_list>(obj);
		}
	}
}
