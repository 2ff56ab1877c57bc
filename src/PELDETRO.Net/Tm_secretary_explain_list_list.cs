/*
 * Decodes secretary explanation rows, each naming up to five pages in the string slots page_id_0
 * to page_id_4. The first slot equal to "0" ends the list. PageLength and PageIDList walk the
 * slots in order and stop there, so any slot after a "0" is ignored even if it holds a value. The
 * container's UniquePageIDList joins every row's pages and drops duplicates across the whole
 * table.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PELDETRO.Net
{
	public class Tm_secretary_explain_list : IMsgPack
	{
		public Tm_secretary_explain_list_list[] items;

		public Tm_secretary_explain_list()
		{
		}

		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_secretary_explain_list_list> (obj);
		}
		
		/// <summary>
		/// Gathers PageIDList from every row before removing duplicates. A page shared by two rows
		/// therefore appears once, and an empty table yields an empty array.
		/// </summary>
		public string[] UniquePageIDList {
			get {
				List<string> tmp = new List<string>();
				foreach (var l in items) {
					tmp.AddRange(l.PageIDList);
				}
				return tmp.Distinct().ToArray();
			}
		}
	}

	public class Tm_secretary_explain_list_list : IMsgPack
	{
		//	秘書解説テンプレートID
		public int secretary_explain_id;
		//	秘書解説カテゴリー
		public int category;
		//	秘書解説画像ID
		public int secretary_img_id;
		//  0 はデータがない事を表す
		static readonly string DATA_NONE = "0";
		//	表示内容(0は表示しない)
		public string page_id_0;
		public string page_id_1;
		public string page_id_2;
		public string page_id_3;
		public string page_id_4;

		public Tm_secretary_explain_list_list()
		{
		}

		public void Parse(object[] obj)
		{
			secretary_explain_id = System.Convert.ToInt32 (obj [0]);
			category = System.Convert.ToInt32 (obj [1]);
			secretary_img_id = System.Convert.ToInt32 (obj [2]);
			page_id_0 = Encoding.UTF8.GetString (obj [3] as byte[]);
			page_id_1 = Encoding.UTF8.GetString (obj [4] as byte[]);
			page_id_2 = Encoding.UTF8.GetString (obj [5] as byte[]);
			page_id_3 = Encoding.UTF8.GetString (obj [6] as byte[]);
			page_id_4 = Encoding.UTF8.GetString (obj [7] as byte[]);
		}
		
		public int PageLength {
			get {
				var cnt = 0;
				// Slots "12", "7", "0", "9" and "4" give 2, because counting stops at the first
				// "0". PageLength always equals PageIDList's length.
				foreach (var s in new[] { page_id_0, page_id_1, page_id_2, page_id_3, page_id_4 }) {
					if (s == DATA_NONE) {
						break;
					}
					++cnt;
				}
				return cnt;
			}
		}

		public string[] PageIDList {
			get {
				List<string> list = new List<string>(5);
				foreach (var str in new[] { page_id_0, page_id_1, page_id_2, page_id_3, page_id_4 }) {
					if (str == DATA_NONE) {
						break;
					}
					list.Add (str);
				}
				return list.ToArray ();
			}
		}
		
		/// <summary>
		/// Removes duplicates within this row only. The container's property does the same across
		/// all rows.
		/// </summary>
		public string[] UniquePageIDList {
			get {
				return PageIDList.Distinct ().ToArray ();
			}
		}
	}
}
