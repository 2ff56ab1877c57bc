/*
 * Decodes the skill-name table: each row pairs an integer skill id at position 0 with a name and a
 * description, both decoded from UTF-8 byte arrays at positions 1 and 2.
 */
using UnityEngine;
using System.Text;

namespace PELDETRO.Net
{
	public class Tm_skill_name : IMsgPack
	{
		public Tm_skill_name_list[] items;

		public Tm_skill_name()
		{
		}

		public void Parse(object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_skill_name_list>(obj);
		}
	}
	
	public class Tm_skill_name_list : IMsgPack
	{
		//	技テンプレートID
		public int skill_id;
		//	技の名前
		public string skill_name;
		//	技の説明
		public string skill_text;

		public Tm_skill_name_list()
		{
		}

		public void Parse(object[] obj)
		{
			skill_id = System.Convert.ToInt32 (obj [0]);
			skill_name = Encoding.UTF8.GetString (obj [1] as byte[]);
			skill_text = Encoding.UTF8.GetString (obj [2] as byte[]);
		}
	}
}
