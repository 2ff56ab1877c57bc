/*
 * Decodes one special-card row from a five-element positional array, reading card_id as an
 * unsigned 64-bit value and every other field as a 32-bit int.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_stepup_gacha_get_special_card_list_0_list : IMsgPack{
		public int gacha_template_id;
		public ulong card_id;
		public int stock;
		public int rarity;
		public int view_priority;
		
		public void Parse(object[] obj){
			this.gacha_template_id = System.Convert.ToInt32(obj[0]);
			this.card_id = System.Convert.ToUInt64(obj[1]);
			this.stock = System.Convert.ToInt32(obj[2]);
			this.rarity = System.Convert.ToInt32(obj[3]);
			this.view_priority = System.Convert.ToInt32(obj[4]);
		}
	}
}
