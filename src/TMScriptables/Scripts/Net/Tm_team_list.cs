/*
 * Decodes one team row from nine positional ints: lv first, then is_impossible, the action point
 * and experience values, and the *_max limits. Parse expects at least nine elements and throws on
 * a shorter array.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_team_list : IMsgPack{
		public int lv;
		public int is_impossible;
		public int use_action_point;
		public int get_exp;
		public int use_exp;
		public int total_exp;
		public int action_point_max;
		public int friend_max;
		public int cost_max;
		
		public void Parse(object[] obj){
			this.lv = System.Convert.ToInt32(obj[0]);
			this.is_impossible = System.Convert.ToInt32(obj[1]);
			this.use_action_point = System.Convert.ToInt32(obj[2]);
			this.get_exp = System.Convert.ToInt32(obj[3]);
			this.use_exp = System.Convert.ToInt32(obj[4]);
			this.total_exp = System.Convert.ToInt32(obj[5]);
			this.action_point_max = System.Convert.ToInt32(obj[6]);
			this.friend_max = System.Convert.ToInt32(obj[7]);
			this.cost_max = System.Convert.ToInt32(obj[8]);
		}
	}
}
