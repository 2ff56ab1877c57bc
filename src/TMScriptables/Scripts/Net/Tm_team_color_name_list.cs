/*
 * Decodes a team color id plus two UTF-8 byte arrays into strings; an element that is not a byte[]
 * makes GetString throw ArgumentNullException.
 */
using System;
using System.Text;

namespace PELDETRO.Net{
	public class Tm_team_color_name_list : IMsgPack{
		public int team_color_id;
		public string team_color_name;
		public string team_color_text;
		
		public void Parse(object[] obj){
			this.team_color_id = System.Convert.ToInt32(obj[0]);
			this.team_color_name = System.Text.Encoding.UTF8.GetString(obj[1] as byte[]);
			this.team_color_text = System.Text.Encoding.UTF8.GetString(obj[2] as byte[]);
		}
	}
}
