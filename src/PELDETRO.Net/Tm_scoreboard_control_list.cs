/*
 * Holds one decoded scoreboard row and turns its comma-separated player references into decimal
 * player IDs. Own-team ("my_") entries hold card indexes, which are looked up in the current
 * user's card list. The secretary side holds hexadecimal ID strings, which are parsed numerically.
 * The win, lose and save pitcher properties choose a decoder through IsMyTeamWinGame, which
 * compares this row's scoreboard_id with a row of the Tm_game_control table. Parse must run before
 * any accessor, since the accessors split the stored strings. References that cannot be resolved
 * come out as "0".
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;

namespace PELDETRO.Net
{
		public class Tm_scoreboard_control_list : IMsgPack
		{
				public int scoreboard_id;
				public string secretary_ining_score;
				public string secretary_ining_error;
				public string secretary_ining_hit;
				public string secretary_homerun_player_id;
				public string secretary_picher_relay;
				public string my_ining_score;
				public string my_ining_error;
				public string my_ining_hit;
				public string my_homerun_player_index;
				public string my_picher_relay;
				public string winning_picher;
				public string save_picher;
				public string losing_picher;
		
				public Tm_scoreboard_control_list()
				{
				}
		
				/// <summary>
				/// Reads fixed positions 0 to 13. Position 0 is an integer and every later position
				/// is a UTF-8 byte array decoded to a string, so reordering fields shifts every
				/// later index.
				/// </summary>
				public void Parse (object[] obj)
				{
						scoreboard_id = System.Convert.ToInt32 (obj [0]);
						secretary_ining_score = System.Text.Encoding.UTF8.GetString (obj [1] as byte[]);
						secretary_ining_error = System.Text.Encoding.UTF8.GetString (obj [2] as byte[]);
						secretary_ining_hit = System.Text.Encoding.UTF8.GetString (obj [3] as byte[]);
						secretary_homerun_player_id = System.Text.Encoding.UTF8.GetString(obj [4] as byte[]);
						secretary_picher_relay = System.Text.Encoding.UTF8.GetString (obj [5] as byte[]);
						my_ining_score = System.Text.Encoding.UTF8.GetString (obj [6] as byte[]);
						my_ining_error = System.Text.Encoding.UTF8.GetString (obj [7] as byte[]);
						my_ining_hit = System.Text.Encoding.UTF8.GetString (obj [8] as byte[]);
						my_homerun_player_index = System.Text.Encoding.UTF8.GetString (obj [9] as byte[]);
						my_picher_relay = System.Text.Encoding.UTF8.GetString (obj [10] as byte[]);
						winning_picher = System.Text.Encoding.UTF8.GetString(obj[11] as byte[]);
						save_picher = System.Text.Encoding.UTF8.GetString(obj[12] as byte[]);
						losing_picher = System.Text.Encoding.UTF8.GetString(obj[13] as byte[]);
				}

				/// <summary>
				/// Only the first comma-separated field is rewritten and the rest passes through
				/// unchanged. For example, "3,7,2", where card index 3 holds ID 1001, becomes
				/// "1001,7,2" when IsMyTeamWinGame is true. When it is false, the first field is
				/// read as hex, so "1A,7,2" becomes "26,7,2".
				/// </summary>
				public string WinPitcherInfoStr {
					get {
						var arr = winning_picher.Split (',');
						if (IsMyTeamWinGame) {
							arr[0] = GetPlayerIDFromIndex(arr[0]).ToString();
						} else {
							arr[0] = HexIDStrToDecID(arr[0]).ToString();
						}
						return string.Join (",", arr);
					}
				}

				/// <summary>
				/// The branches are the reverse of WinPitcherInfoStr: when my team won, the losing
				/// pitcher belongs to the secretary side and is read as hex.
				/// </summary>
				public string LosePitcherInfoStr {
					get {
						var arr = losing_picher.Split (',');
						if (IsMyTeamWinGame) {
							arr[0] = HexIDStrToDecID(arr[0]).ToString();
						} else {
							arr[0] = GetPlayerIDFromIndex(arr[0]).ToString();
						}
						return string.Join (",", arr);
					}
				}

				/// <summary>
				/// Uses the same branch choice as WinPitcherInfoStr, since the save pitcher is on
				/// the winning side.
				/// </summary>
				public string SavePitcherInfoStr {
					get {
						var arr = save_picher.Split (',');
						if (IsMyTeamWinGame) {
							arr[0] = GetPlayerIDFromIndex(arr[0]).ToString();
						} else {
							arr[0] = HexIDStrToDecID(arr[0]).ToString();
						}
						return string.Join (",", arr);
					}
				}

				/// <summary>
				/// Every entry is treated as a card index. An empty relay string splits into one
				/// empty entry and yields "0".
				/// </summary>
				public string GetMyTeamPitcherRelayIDStr ()
				{
						var list = new List<string> ();
						var arr = my_picher_relay.Split (',');
						foreach (var s in arr) {
								list.Add (GetPlayerIDFromIndex (s).ToString ());
						}
						return string.Join (",", list.ToArray ());
				}

				/// <summary>
				/// Entries come in groups of four, and only the field at positions 0, 4, 8 and so
				/// on is a card index. The first pass collects the resolved IDs in order and the
				/// second writes them back, so cnt lines up with the same positions. For example,
				/// "2,1,3,0,5,4,1,1" replaces the 2 and the 5.
				/// </summary>
				public string GetMyTeamHomerInfoStr ()
				{
						var list = new List<ulong> ();
						var arr = my_homerun_player_index.Split (',');
						// その位置にある選手のIDを取得
						for (int i = 0; i < arr.Length; i += 4) {
								list.Add (GetPlayerIDFromIndex (arr [i]));
						}

						// インデックスの書き換え
						var cnt = 0;
						for (int i = 0; i < arr.Length; i += 4) {
								arr [i] = list [cnt++].ToString ();
						}

						return string.Join (",", arr);
				}

				/// <summary>
				/// Each entry is parsed as hex, so "0x1A,ff" becomes "26,255". An entry that is not
				/// hex becomes "0".
				/// </summary>
				public string GetSecretaryTeamPitcherRelayStr ()
				{
						var list = new List<string>();
						var arr = secretary_picher_relay.Split (',');
						foreach (var s in arr) {
								list.Add (HexIDStrToDecID(s).ToString ());
						}
						return string.Join (",", list.ToArray ());
				}

				/// <summary>
				/// Uses the same four-field grouping as GetMyTeamHomerInfoStr, but the first field
				/// of each group is a hex ID rather than a card index.
				/// </summary>
				public string GetSecretaryTeamHomerInfoStr ()
				{
						var list = new List<ulong> ();
						var arr = secretary_homerun_player_id.Split (',');
						// その位置にある選手のIDを取得
						for (int i = 0; i < arr.Length; i += 4) {
								list.Add (HexIDStrToDecID(arr[i]));
						}
						
						// インデックスの書き換え
						var cnt = 0;
						for (int i = 0; i < arr.Length; i += 4) {
								arr [i] = list [cnt++].ToString ();
						}
						
						return string.Join (",", arr);
				}

				/// <summary>
				/// Adds every entry that parses as an integer and silently skips the rest. For
				/// example, "1,0,x,2" gives 3, and an empty string gives 0.
				/// </summary>
				public int GetTotalScoreFromScoreStr (string scoreStr)
				{
						int score = 0;
						var arr = scoreStr.Split (',');
						foreach (var s in arr) {
								int num;
								if (int.TryParse (s, out num)) {
										score += num;
								}
						}

						return score;
				}

				//  ユニークIDのインデックスからプレイヤーIDを取得
				private ulong GetPlayerIDFromIndex(string indexStr)
				{
					// Stays 0 when the text is not an integer, is negative, or matches no card.
					// Array.Find returns the first card whose Index matches.
					ulong ret = 0;
					int index;
					if (int.TryParse (indexStr, out index) && index >= 0) {
						var own = System.Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == index);
						if (own != null) {
							ret = own.ID;
						}
					}
					return ret;
				}

				/// <summary>
				/// Strips an optional "0x" prefix in any letter case, so "0xFF" and "ff" both give
				/// 255. Input that is not hex also returns 0, so a result of 0 cannot be told apart
				/// from a real ID of 0.
				/// </summary>
				private ulong HexIDStrToDecID(string hexID){
						//  16進数表記を切り落とす
						if (hexID.StartsWith ("0x", System.StringComparison.CurrentCultureIgnoreCase)) {
								hexID = hexID.Substring (2);
						}
						
						ulong v;
						if (!ulong.TryParse (hexID, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out v)) {
								///  16進数ではなかった場合
								return 0;
						}
						
						return v;
				}

				/// <summary>
				/// True when this row's scoreboard_id equals that of the row at index 1 of the
				/// Tm_game_control items. That table must therefore hold at least two rows whenever
				/// a pitcher accessor is read.
				/// </summary>
				private bool IsMyTeamWinGame {
					get { return scoreboard_id == YTSApp.SharedInstance.ParamManager.GetParam<Tm_game_control> ().items [1].scoreboard_id; }
				}

		}
}
