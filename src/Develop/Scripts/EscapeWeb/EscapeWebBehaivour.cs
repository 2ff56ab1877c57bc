/*
 * Helpers for building native list screens. They create list items with their MCSimpleView ready,
 * download images under one shared tag, and turn reward rows into a list sorted by achievement
 * value. GetPrizeValueAndNamePairList uses GetPrizeNameList for each group, so each reward name
 * comes from Item.NameWithCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;

namespace PELDETRO.EscapeWeb
{
	/// <summary>
	/// Web ページだった案内画面(ランキング報酬・達成報酬など)をネイティブのリストで組み立てるための共通処理.
	/// </summary>
	public static class EscapeWebBehaivour
	{
		/// <summary>
		/// Passed as the tag of every download that DownloadURL starts.
		/// </summary>
		const string NET_TAG = "EscapeWeb";

		/// <summary>
		/// リストに項目を1つ作り、その MCSimpleView のラベル/ボタン/スプライトを引けるようにして返す.
		/// </summary>
		public static MCSimpleView CreateItemWithSimpleView(UIList list, GameObject prefab)
		{
			GameObject item = list.CreateItem(prefab).gameObject;
			MCSimpleView view = item.GetComponent<MCSimpleView>();
			// A prefab without an MCSimpleView gets one added, so the three Init calls below
			// always have a component to work on.
			if (view == null)
			{
				view = item.AddComponent<MCSimpleView>();
			}

			view.InitLabel();
			view.InitButton();
			view.InitSprite();
			return view;
		}

		/// <summary>
		/// 画像などを URL から取る. 取れた時だけ didLoad を呼ぶ.
		/// </summary>
		public static void DownloadURL(string url, Action<MCNetConnection> didLoad)
		{
			// An empty or "0" URL returns without connecting, and didLoad is never called.
			if (string.IsNullOrEmpty(url) || url == "0")
			{
				return;
			}

			// An Image request gets priority 40 from GetNetPriority, and its data type is the name
			// "Image".
			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, MCDownloadDataType.Image.GetNetPriority(), url,
				MCDownloadDataType.Image.ToString(), (con) =>
			{
				// On error only a warning is logged and didLoad is skipped, so the caller gets no
				// callback on failure.
				if (con.IsError)
				{
					Debug.LogWarning("[EscapeWeb] Download Error : " + url);
					return;
				}
				didLoad(con);
			});
		}

		/// <summary>
		/// 報酬の行を、達成値ごとの [達成値, 報酬名(個数付き)の並び] にまとめる(達成値の昇順). 行が無ければ null.
		/// </summary>
		public static List<KeyValuePair<int, string[]>> GetPrizeValueAndNamePairList(Tm_owner_vs_achievement_bonus_list[] prizeList)
		{
			// A null or empty input gives null, not an empty list, so callers must check for null.
			if (prizeList == null || prizeList.Length <= 0)
			{
				return null;
			}

			// Example: rows with ranking_value 3(a), 1(b), 3(c) become [1:[b]], [3:[a,c]]. Within
			// a group the names keep the input row order.
			return prizeList
				.GroupBy(i => i.ranking_value)
				.OrderBy(g => g.Key)
				.Select(g => new KeyValuePair<int, string[]>(g.Key, GetPrizeNameList(g).ToArray()))
				.ToList();
		}

		/// <summary>
		/// 報酬の行の報酬名(個数付き).
		/// </summary>
		public static List<string> GetPrizeNameList(IEnumerable<Tm_owner_vs_achievement_bonus_list> prizeList)
		{
			var names = new List<string>();
			// A null sequence gives an empty list, not null.
			if (prizeList == null)
			{
				return names;
			}

			foreach (var prize in prizeList)
			{
				names.Add(new Item(prize.item_template_id, prize.item_count).NameWithCount);
			}
			return names;
		}
	}
}
