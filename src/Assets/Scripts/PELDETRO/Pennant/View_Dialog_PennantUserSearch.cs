/*
 * Dialog that finds a player by a numeric search ID and moves the ranking to the page that
 * contains them. Open loads the prefab, and Init stores the current page info and the result
 * callback and disables the Search button. OnSubmit enables the button only when the input passes
 * IsEnableInput. DidTapSearch turns the search ID into a player id and requests a clone of the
 * page info with TargetID set. If the returned rows include that player, it passes the page info
 * and rows to the callback and closes; otherwise it shows the not-found label.
 */
using UnityEngine;
using System.Linq;

namespace PELDETRO.Pennant {

	//プロ野球ファンフリーク探し
	public class View_Dialog_PennantUserSearch : MCView {
		public UIInput SearchInput;
		
		private LeagueLvRankingPageInfo m_pageInfo;

		private GameObject m_userGO;

		System.Action<LeagueLvRankingPageInfo, PELDETRO.Net.RocPennantRankingInfoList> m_didSearch;


		public static View_Dialog_PennantUserSearch Open(LeagueLvRankingPageInfo pageInfo, System.Action<LeagueLvRankingPageInfo, PELDETRO.Net.RocPennantRankingInfoList> didSearch) {
			View_Dialog_PennantUserSearch dialog = (Instantiate(Resources.Load("_Pennant/Dialog_PennantUserSearch") as GameObject) as GameObject).GetComponent<View_Dialog_PennantUserSearch>();

			View_Dialog_PennantUserSearch view = dialog.GetComponent<View_Dialog_PennantUserSearch>();
			view.Init(pageInfo, didSearch);

			return view;
		}

		protected override void OnDestroy() {
			base.OnDestroy();
		}

		public void Init(LeagueLvRankingPageInfo pageInfo, System.Action<LeagueLvRankingPageInfo, PELDETRO.Net.RocPennantRankingInfoList> didSearch) {
			InitInternalLabel();
			InitInternalButton();
			// Search stays disabled until OnSubmit sees valid input, and the not-found label stays
			// hidden until a search misses.
			Buttons["SearchButton"].SetEnable(false);
			Labels["Label_NoFriend"].enabled = false;

			m_didSearch = didSearch;
			m_pageInfo = pageInfo;
		}
		//入力された入力値が10文字未満だったら返却
		//10文字以上から検索してみる。
		//検索結果がない旨を表示する

		//数値チェック
		private bool IsEnableInput(string str) {
			// Input is accepted only with at least 10 characters that parse as a ulong:
			// "123456789" fails on length, "12345abcde" fails to parse, and "1234567890" passes.
			if (str.Length < 10) {
				return false;
			}

			ulong num;
			if (!ulong.TryParse(str, out num)) {
				return false;
			}

			return true;
		}

		private void DispNotFound() {
			// Any user object shown earlier is destroyed before the not-found label appears, so
			// the two are never shown together.
			if (m_userGO != null) {
				Destroy(m_userGO);
				m_userGO = null;
			}

			Labels["Label_NoFriend"].enabled = true;
		}

		//閉じる
		private void DidTapClose() {
			Destroy(this.gameObject);
		}

		//探す
		private void DidTapSearch() {
			if (!IsEnableInput(SearchInput.text)) {
				return;
			}

			ulong searchID;
			if (!ulong.TryParse(SearchInput.text, out searchID)) {
				DispNotFound();
				return;
			}

			int pid = PELDETRO.Net.RocPlayerSync.SearchIDToPlayerID(searchID);
			// SearchIDToPlayerID returning -1 is treated as "no such player", with no request
			// sent.
			if (pid == -1) {
				//検索による失敗＝いない判定
				DispNotFound();
				return;
			}

			// Working on a clone leaves m_pageInfo unchanged when the search fails or finds
			// nobody.
			LeagueLvRankingPageInfo info = m_pageInfo.Clone();
			info.TargetID = pid;

			info.ToNetRequest((bool bSuccess, bool bPennantUpdate) => {
				// A failed request leaves the dialog open with no message.
				if (!bSuccess) {
					return;
				}

				if (bPennantUpdate) {
					// When the pennant has ended, the dialog closes without calling m_didSearch.
					Destroy(this.gameObject);
					return;
				}

				//取得したら情報を閉じて再接続をしてみる。ここの時点で、存在チェックを行って上げないとネットワークが発生してしまう。
				PELDETRO.Net.RocPennantRankingInfoList ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocPennantRankingInfoList] as PELDETRO.Net.RocPennantRankingInfoList;
				// A hit needs pid among the returned rows; a page that arrives without them counts
				// as not found.
				if (!ro.PennantRankingInfoList.Any(i => i.PlayerId == pid)) {
					DispNotFound();
					return;
				}

				if (m_didSearch != null) {
					m_didSearch(info, ro);
				}

				Destroy(this.gameObject);
			});
		}

		//入力完了
		private void OnSubmit(string str) {
			bool isEnable = IsEnableInput(SearchInput.text);
			// Keeps the button's state in step with the same rule DidTapSearch checks before
			// searching.
			Buttons["SearchButton"].SetEnable(isEnable);
		}
	}
}
