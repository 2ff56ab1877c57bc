/*
 * Decodes one team color row from four positional ints, team_color_id, is_impossible, rank and
 * category, at indexes 0 to 3.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_team_color_list : IMsgPack{
		public int team_color_id;
		public int is_impossible;
		public int rank;
		public int category;
		
		public void Parse(object[] obj){
			this.team_color_id = System.Convert.ToInt32(obj[0]);
			this.is_impossible = System.Convert.ToInt32(obj[1]);
			this.rank = System.Convert.ToInt32(obj[2]);
			this.category = System.Convert.ToInt32(obj[3]);
		}
	}
}
