/*
 * Tracks tutorial progress as a step count that starts at 0 and ends at 10. UpdateCount advances
 * it through a server tutorial-step request when the app was launched from boot, or else by
 * bumping the local counter. The server branch leaves Count untouched, and the UpdateFrom
 * overloads copy it from server results. GoToNextScene chains UpdateCount into GoToRestartScene,
 * which picks the scene for the current step.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
	public class TutorialManager
	{
		#region メンバ変数

		bool m_bDidUpdateCaches;

		#endregion

		#region コンストラクタ

		public TutorialManager()
		{
			this.Count = 0;
		}

		#endregion

		#region プロパティ

		public int Count { get; private set; }

		/// <summary>
		/// Ten steps end the tutorial, and any count from 10 up counts as finished.
		/// </summary>
		public bool IsEnd { get { return this.Count >= 10; } }

		#endregion

		#region メソッド

		/// <summary>
		/// 現在のチュートリアルの進行状態を更新します。
		/// </summary>
		public void UpdateCount(System.Action<bool> didEnd)
		{
			// Once the tutorial is finished, no request or increment happens and didEnd gets
			// false.
			if (this.IsEnd)
			{
				didEnd(false);
				return;
			}

#pragma warning disable 612
			//	RocPlayerSyncでの更新（ログイン時自動実行）
			if (YTSApp.SharedInstance.IsLaunchFromBoot)
			{
				var reqApiTutorialStep = NetCommand.REQ_API_TUTORIAL_STEP.ToRequest() as ReqApiTutorialStep;
				reqApiTutorialStep.ConnectToServer((res) =>
				{
					didEnd(res.IsError);
				});
			}
			//	ローカルストレージで保持
			else
			{
				++this.Count;

				didEnd(false);
			}
#pragma warning restore 612
		}

		public void GoToNextScene(System.Action<bool> didEnd)
		{
			// An update error ends with didEnd(false) and no scene change.
			this.UpdateCount((bool bError) =>
			{
				if (bError)
				{
					didEnd(false);
					return;
				}

				this.GoToRestartScene(didEnd);
			});
		}

		/// <summary>
		/// 現在のチュートリアルの進行状態に応じて、チュートリアルを再開できるシーンに遷移します。
		/// </summary>
		public void GoToRestartScene(System.Action<bool> didEnd)
		{
			// Display caches are patched once per manager instance, using the count at the first
			// call.
			if (!m_bDidUpdateCaches)
			{
				m_bDidUpdateCaches = true;
				this.UpdateCachesForDisp();
			}

			// Counts 1-2 and 4-6 each share one scene, and counts from 10 up fall through to the
			// default branch and go to Mypage.
			switch (this.Count)
			{
				//	主人公カードを編集したので、マイページへ
				case 0:
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(didEnd);
					break;
				case 1:
				case 2:
					YTSScreenNavigator.SharedInstance.GoToSceneTeamEdit(didEnd, TeamEditData.Mode.Fielder);
					break;
				//	編成前のチームを完成させたので、マイページへ
				case 3:
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(didEnd);
					break;
				case 4:
				case 5:
				case 6:
					YTSScreenNavigator.SharedInstance.GoToSceneMission(false, didEnd);
					break;
				case 7:
					YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixNormal, didEnd, null);
					break;
				case 8:
					YTSScreenNavigator.SharedInstance.GoToSceneMission(false, didEnd);
					break;
				case 9:
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(didEnd);
					break;
				default:
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(didEnd);
					break;
			}
		}

		private void UpdateCachesForDisp()
		{
			var playerInfo = YTSApp.SharedInstance.MyUser.Info;

			// Only after step 5 are level, experience and the tutorial mission's clear bonus
			// written into the player's display data; a missing mission value skips the bonus.
			if (this.Count > 5)
			{
				playerInfo.Static.UpdateFromLevelValue(2);
				playerInfo.Static.UpdateFromExpValue(140);
				var v = YTSParams.GetTutorialMissionValue();
				if (v != null)
				{
					playerInfo.Static.UpdateFromGainYPValue(v.clear_bonus_yp);
				}
			}
		}

		/// <summary>
		/// チュートリアル進行の同期をとります。
		/// </summary>
		public void UpdateFrom(RocPlayerSync ro)
		{
			this.Count = ro.TutorialCount;
		}

		/// <summary>
		/// チュートリアル進行の同期をとります。
		/// </summary>
		public void UpdateFrom(RocTutorialStep ro)
		{
			this.Count = ro.NowTutorialCount;
		}

		#endregion
	}
}
