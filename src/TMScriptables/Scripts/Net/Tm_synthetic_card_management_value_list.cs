/*
 * Decodes one synthetic card management row from a four-element positional array, converting each
 * distribution_* value to int in index order 0 to 3.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_synthetic_card_management_value_list : IMsgPack{
		public int distribution_rarity;
		public int distribution_is_impossible;
		public int distribution_now_printing_flag;
		public int distribution_card_count;
		
		public void Parse(object[] obj){
			this.distribution_rarity = System.Convert.ToInt32(obj[0]);
			this.distribution_is_impossible = System.Convert.ToInt32(obj[1]);
			this.distribution_now_printing_flag = System.Convert.ToInt32(obj[2]);
			this.distribution_card_count = System.Convert.ToInt32(obj[3]);
		}
	}
}
