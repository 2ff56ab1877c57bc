/*
 * Decodes item_template_id, item_count and view_priority from the first three array elements,
 * converting each to int.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_tutorial_present_list_list : IMsgPack{
		public int item_template_id;
		public int item_count;
		public int view_priority;
		
		public void Parse(object[] obj){
			this.item_template_id = System.Convert.ToInt32(obj[0]);
			this.item_count = System.Convert.ToInt32(obj[1]);
			this.view_priority = System.Convert.ToInt32(obj[2]);
		}
	}
}
