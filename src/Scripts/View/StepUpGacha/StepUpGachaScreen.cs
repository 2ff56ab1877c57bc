/*
 * Holds the step-up gacha state shared by the top and result screens: the sorted gacha list, the
 * gacha being shown, and the latest result. UpdateGachaList fetches the list from the server and
 * InitGachaDataList picks and orders it. ChangeMode runs the work for a mode, such as executing a
 * draw for Result, and raises ChangeModeEvent only on success. Draw, retry and decide calls all go
 * through one ExecStepUpGacha, created on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;

namespace PELDETRO.StepUpGacha
{
	/// <summary>
	/// ステップアップガチャ画面用の保持データ.
	/// </summary>
	public class StepUpGachaScreen
	{
		/// <summary>
		/// ガチャ切り替えのイベントDel.
		/// </summary>
		public event Action<StepUpGachaData> ChangeGachaEvent;
		/// <summary>
		/// 画面モードの切り替えのイベントDel.
		/// </summary>
		public event Action<DispMode> ChangeModeEvent;
		/// <summary>
		/// ガチャ実行機能のインスタンス.
		/// </summary>
		private ExecStepUpGacha execGacha;
		
		/// <summary>
		/// 開いた直後のガチャID. -1なら無し.
		/// </summary>
		private int firstViewID;
		
		/// <summary>
		/// 取得しているガチャデータリスト.
		/// </summary>
		public List<StepUpGachaData> GachaDataList {
			get;
			private set;
		}
		
		/// <summary>
		/// 現在表示しているガチャデータ.
		/// </summary>
		public StepUpGachaData CurrentGachaData {
			get;
			private set;
		}
		
		/// <summary>
		/// ガチャリザルトデータ（Resultモード時用）.
		/// </summary>
		public StepUpGachaResultData ResultGachaData {
			get;
			private set;
		}
		
		/// <summary>
		/// 無しだとUIを閉じる
		/// </summary>
		public bool IsNothingGachaData {
			// Set when the server returns an empty gacha list. Callers must check it before the
			// success flag, because that case also reports success.
			get;
			private set;
		}
		
		/// <summary>
		/// リトライ権を持っているガチャは無いか.
		/// </summary>
		public bool IsHaveRetryRight {
			get;
			private set;
		}
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public StepUpGachaScreen()
		{
			GachaDataList = new List<StepUpGachaData>();
		}
		
		/// <summary>
		/// ガチャリスト情報を取得.
		/// </summary>
		public void UpdateGachaList(int firstViewID, Action<bool> didEnd)
		{
			// Cleared before each request so a value from an earlier fetch never lingers.
			IsNothingGachaData = false;
			NetCommand.REQ_API_STEP_GACHA_GET_INFO.ToRequest().ConnectToServer((res) => {
				if (res.IsError) { didEnd(false); return; }
				// A response with no info object shows the invalid-data dialog and reports failure
				// only after that dialog calls back.
				RocStepGachaGetInfo ro = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocStepGachaGetInfo).Value as RocStepGachaGetInfo;
				if (ro == null) {
					YTSNetManager.DispInvalidROErrorDialog(() => didEnd(false));
					return;
				}

				// An empty list leaves GachaDataList and CurrentGachaData as they were and reports
				// success with IsNothingGachaData set.
				if (ro.StepGachaInfoList.Length <= 0) {
					IsNothingGachaData = true;
					didEnd(true);
					return;
				}
				
				// リスト格納とソート.
				InitGachaDataList(ro, firstViewID);

				didEnd(true);
			});
		}
		
		/// <summary>
		/// リストから格納とソート.
		/// </summary>
		private void InitGachaDataList(RocStepGachaGetInfo ro, int firstViewID)
		{
			GachaDataList.Clear();
			// A freshly loaded list drops any earlier result.
			ResultGachaData = null;
			
			foreach (RocStepGachaInfo info in ro.StepGachaInfoList) {
				GachaDataList.Add(new StepUpGachaData(info));
			}
			
			// 最初に表示するガチャデータ.
			StepUpGachaData data = GachaDataList.Find(i => i.ID == firstViewID);
			// Falls back to the first entry when the requested ID is not in the list, for example
			// -1.
			if (data == null) {
				data = GachaDataList[0];
			}
			CurrentGachaData = data;
			
			// リトライ権を持っているガチャがあればソートより優先して表示する.
			IsHaveRetryRight = false;
			// The first gacha with a retry right overrides the requested one.
			StepUpGachaData retryData = GachaDataList.Find(i => i.IsHaveRetryRight);
			if (retryData != null) {
				IsHaveRetryRight = true;
				CurrentGachaData = retryData;
			}
			
			// 指定のガチャの位置を先頭にする.
			GachaDataList.Sort((i, j) => i.ViewPriority - j.ViewPriority);
			int index = GachaDataList.FindIndex(i => i == CurrentGachaData);
			// Sorts by ascending ViewPriority, then rotates so the current gacha comes first while
			// order is kept. For example, [A,B,C,D] with C current becomes [A,B,C,D,A,B] and then
			// [C,D,A,B].
			if (index > 0) {
				List<StepUpGachaData> removeList = GachaDataList.GetRange(0, index);
				GachaDataList.InsertRange(GachaDataList.Count, removeList);
				GachaDataList.RemoveRange(0, index);
			}
		}
		
		/// <summary>
		/// ガチャ切り替え.
		/// </summary>
		public void ChangeGacha(StepUpGachaData data)
		{
			CurrentGachaData = data;
			
			if (ChangeGachaEvent != null) {
				ChangeGachaEvent(data);
			}
		}
		
		/// <summary>
		/// リザルトからもう一回.
		/// </summary>
		public void AgainGoToResult(int[] holdStateArr, Action<bool> didLoad)
		{
			// Retry uses the holds chosen on the result screen.
			execGacha = execGacha ?? new ExecStepUpGacha();
			execGacha.Retry(CurrentGachaData, holdStateArr, (bool bSuccess, StepUpGachaResultData result) => {
				// A failed retry keeps the previous result.
				if (bSuccess) {
					ResultGachaData = result;
				}
				didLoad(bSuccess);
			});
		}
		
		/// <summary>
		/// リザルト決定してトップに戻る.
		/// </summary>
		public void DecideAndGoToTop(Action<bool> didLoad)
		{
			execGacha = execGacha ?? new ExecStepUpGacha();
			execGacha.Decide(CurrentGachaData, (bool bSuccess) => {
				if (!bSuccess) {
					didLoad(false);
					return;
				}
				
				// ガチャリストを更新してトップ画面に戻す.
				UpdateGachaList(CurrentGachaData.ID, (bool bSuccess1) => {
					// If no gachas remain, the error dialog is queued and failure is reported so
					// the caller stays where it is.
					if (IsNothingGachaData) {
						CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["STEPUP_GACHA_ERROR_INVALID_ALL"], () => {
							YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool bSuccess2) {});
						});
						didLoad(false);
						return;
					} else if (!bSuccess1) {
						didLoad(false);
						return;
					}
					
					// Passes the caller's callback through, so it completes only after the mode
					// change event has fired.
					ChangeMode(DispMode.Top, didLoad);
				});
			});
		}
		
		/// <summary>
		/// 表示モード変更.
		/// </summary>
		public void ChangeMode(DispMode newMode)
		{
			ChangeMode(newMode, null);
		}
		
		/// <summary>
		/// 表示モード変更.
		/// </summary>
		public void ChangeMode(DispMode newMode, Action<bool> callback)
		{			
			// Wraps the callback so ChangeModeEvent is raised only on success; a null callback is
			// allowed.
			Action<bool> didLoad = (bool bSuccess) => {
				if (!bSuccess) {
					if (callback != null) { callback(false); }
					return;
				}
				
				if (ChangeModeEvent != null) {
					ChangeModeEvent(newMode);
				}
				if (callback != null) { callback(true); }
			};
		
			switch (newMode) {
			case DispMode.Top: GoToTop(didLoad); break;
			case DispMode.Result: GoToResult(didLoad); break;
			// Any other mode does nothing, and the callback is never called.
			default: break;
			}
		}
		
		/// <summary>
		/// トップ画面へ移行.
		/// </summary>
		private void GoToTop(Action<bool> didLoad)
		{
			// Entering the top mode needs no work and succeeds at once.
			didLoad(true);
		}
		
		/// <summary>
		/// リザルト画面へ移行.
		/// </summary>
		private void GoToResult(Action<bool> didLoad)
		{
			execGacha = execGacha ?? new ExecStepUpGacha();
			execGacha.Run(CurrentGachaData, (bool bSuccess, StepUpGachaResultData result) => {
				// Unlike AgainGoToResult, the result is stored even when the draw fails.
				ResultGachaData = result;
				didLoad(bSuccess);
			});
		}
		
	}
}
