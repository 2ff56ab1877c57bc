/*
 * Decodes training_count and fan_total_point from indexes 0 and 1 of the array.
 */
using System;

namespace PELDETRO.Net{
	public class Tm_training_count_management_list : IMsgPack{
		public int training_count;
		public int fan_total_point;
		
		public void Parse(object[] obj){
			this.training_count = System.Convert.ToInt32(obj[0]);
			this.fan_total_point = System.Convert.ToInt32(obj[1]);
		}
	}
}
