/*
 * Decodes one row: owner_vs_id and index as int, then the two players_template_id_* values as
 * unsigned 64-bit from indexes 2 and 3.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_training_players_management_list : IMsgPack{
		public int owner_vs_id;
		public int index;
		public ulong players_template_id_n;
		public ulong players_template_id_us;
		
		public void Parse(object[] obj){
			this.owner_vs_id = System.Convert.ToInt32(obj[0]);
			this.index = System.Convert.ToInt32(obj[1]);
			this.players_template_id_n = System.Convert.ToUInt64(obj[2]);
			this.players_template_id_us = System.Convert.ToUInt64(obj[3]);
		}
	}
}
