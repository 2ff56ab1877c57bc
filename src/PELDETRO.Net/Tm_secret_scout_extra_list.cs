/*
 * Decodes a table of rows, each holding a success count and a per-day attempt count read by
 * position 0 and 1. The container passes the raw array to MsgPackHelper.ParseArrayList to fill
 * items.
 */
using System;

namespace PELDETRO.Net
{
	public class Tm_secret_scout_extra : IMsgPack
	{
		public Tm_secret_scout_extra_list[] items;
		
		public Tm_secret_scout_extra()
		{
		}
		
		public void Parse(object[] obj)
		{
			items=MsgPackHelper.ParseArrayList<Tm_secret_scout_extra_list>(obj);
		}
	}
	
	public class Tm_secret_scout_extra_list : IMsgPack
	{
		//  成功回数
		public int success_count;
		//  1日に挑戦できる回数
		public int send_count;
		
		public Tm_secret_scout_extra_list()
		{
		}
		
		public void Parse(object[] obj)
		{
			success_count = System.Convert.ToInt32 (obj [0]);
			send_count = System.Convert.ToInt32 (obj [1]);
		}
	}
}
