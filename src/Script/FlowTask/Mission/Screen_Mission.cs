/*
 * Runs the mission screen. It switches between stage select and the three game modes, keeps the
 * info view refreshed, handles the raid, owner-versus and auto-sell buttons, and scrolls a ticker
 * message. Init must supply the MissionData; Start waits for it and then polls UpdateDisp every
 * 0.5 s. Each Go* method first calls Clear, which destroys the previous game component, so the
 * screen hosts at most one of MissionActiveGame, MissionPastGame or MissionOpenGame. The ticker
 * runs as a loop: WaitTickerText polls until text exists, MoveToAdText scrolls it, and InitTicker
 * starts the next pass.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class Screen_Mission : MCView {

	public MissionScoreBoard ScoreBoardView;
	public View_MissionScreenInfo ScreenInfoView;
	public MissionMiniView MiniView;
	public MissionBottomButton BottomButtons;
	public View_MissionStartDashTimer StartDashTimer;
	public GameObject ViewMissionSelectPrefab;

	/// <summary>
	/// Null until Init is called. Start and UpdateDisp depend on it.
	/// </summary>
	private MissionData m_commondData;
	/// <summary>
	/// The game-mode component currently added to this object. Clear destroys it.
	/// </summary>
	private MonoBehaviour m_nowGameComponent;
	private View_MissionSelect m_selectView;

	protected override void OnDestroy()
	{
		// Stops the UpdateDisp repeat started in Start.
		CancelInvoke();
		base.OnDestroy();
	}

	private void Awake() {
		base.InitInternalLabel();
		base.InitInternalSprite();
		base.InitInternalButton();

		// Fields left unset in the inspector are filled from the first matching child component.
		if (this.ScoreBoardView == null) {
			this.ScoreBoardView = base.GetComponentInChildren<MissionScoreBoard>();
		}
		if (this.ScreenInfoView == null) {
			this.ScreenInfoView = base.GetComponentInChildren<View_MissionScreenInfo>();
		}
		if (this.MiniView == null) {
			this.MiniView = base.GetComponentInChildren<MissionMiniView>();
		}
		if (this.BottomButtons == null) {
			this.BottomButtons = base.GetComponentInChildren<MissionBottomButton>();
		}
	}
	
	void OnEnable() {
		this.StartCoroutine("WaitTickerText");
	}
	
	/// <summary>
	/// Because Start is a coroutine, it waits one frame at a time until Init has run, so UpdateDisp
	/// never sees null data.
	/// </summary>
	private IEnumerator Start() {
		while (this.m_commondData == null) {
			yield return null;
		}
		this.UpdateAutoSellButton();
		base.InvokeRepeating("UpdateDisp", 0f, 0.5f);
	}
	
	public void Init(MissionData data) {
		this.m_commondData = data;
		// When the start-dash timer finishes, it notifies the info view.
		this.StartDashTimer.Init(delegate
			{
				this.ScreenInfoView.DidEndStartDash();
			});
	}
	
	private void UpdateDisp() {
		// The info view controls whether refreshing is active. The text-setting flag is passed as
		// true only in PastGame mode.
		if (!this.ScreenInfoView.UpdateRepeating) {
			return;
		}
		bool bsetText = this.m_commondData.NowMode == MissionData.Mode.PastGame;
		this.ScreenInfoView.UpdateDispAll(true, bsetText);
	}
	
	public void GoStageSelect() {
		this.Clear();
		this.MiniView.ChangeToDefault();
		this.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Start, new Action(this.DidTapStartFromStageSelect));
		// The Start bottom button and the select view both use DidTapStartFromStageSelect.
		var stageSelectView = MCUIManager.CreateChild(base.gameObject, this.ViewMissionSelectPrefab);
		this.m_selectView = stageSelectView.GetComponent<View_MissionSelect>();
		this.m_selectView.Init(this.m_commondData, new Action(this.DidTapStartFromStageSelect));
		// Expects the mission list to be in the net cache already. The paragraph count shown comes
		// from the first mission entry.
		var rmList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocMissionList] as RocMissionList;
		this.ScreenInfoView.UpdateDispCaptionStageSelect(rmList.NumStage, rmList.MissionList[0].NumParagraph);
		this.ScreenInfoView.SetEnableAutoSellImpossibleSprite(true);
	}
	
	private void DidTapStartFromStageSelect() {
		var nmd = this.m_commondData.NowMissionData;
		// The checks run in order: an open-game mission wins, then a finished mission becomes a
		// past game, and anything else becomes an active game.
		if (nmd.IsTypeOpenGame) {
			this.m_commondData.ChangeMode(MissionData.Mode.OpenGame, true);
		}
		else if (nmd.IsStateFinished) {
			this.m_commondData.ChangeMode(MissionData.Mode.PastGame, true);
		}
		else {
			this.m_commondData.ChangeMode(MissionData.Mode.ActiveGame, true);
		}
		this.CloseStageSelectView(null);
	}
	
	/// <summary>
	/// With no select view, didEnd runs at once. A select view whose object has been destroyed also
	/// compares equal to null, because of Unity's object equality. Otherwise input stays locked
	/// during the close animation and is unlocked before didEnd runs.
	/// </summary>
	public void CloseStageSelectView(Action didEnd = null) {
		if (this.m_selectView == null) {
			if (didEnd != null) {
				didEnd();
			}
			return;
		}
		MCUIManager.SharedInstance.LockInput = true;
		this.m_selectView.StartCloseAnimation(delegate {
			MCUIManager.SharedInstance.LockInput = false;
			if (didEnd != null) {
				didEnd();
			}
		});
	}
	
	public void GoActiveGame() {
		this.Clear();
		var nmd = this.m_commondData.NowMissionData;
		this.ScreenInfoView.UpdateDispCaptionPlayGame(nmd.NumParagraph, nmd.NumGame);
		// ActiveGame starts through StartDisp, while the past and open modes use Init.
		MissionActiveGame activeGame = base.gameObject.AddComponent<MissionActiveGame>();
		activeGame.StartDisp(this.m_commondData);
		this.m_nowGameComponent = activeGame;
	}
	
	public void GoPastGame() {
		this.Clear();
		var nmd = this.m_commondData.NowMissionData;
		this.ScreenInfoView.UpdateDispCaptionPlayGame(nmd.NumParagraph, nmd.NumGame);
		MissionPastGame pastGame = base.gameObject.AddComponent<MissionPastGame>();
		pastGame.Init(this.m_commondData);
		this.m_nowGameComponent = pastGame;
	}
	
	public void GoOpenGame() {
		this.Clear();
		var nmd = this.m_commondData.NowMissionData;
		this.ScreenInfoView.UpdateDispCaptionPlayGame(nmd.NumParagraph, nmd.NumGame);
		MissionOpenGame openGame = base.gameObject.AddComponent<MissionOpenGame>();
		openGame.Init(this.m_commondData);
		this.m_nowGameComponent = openGame;
	}
	
	private void Clear() {
		this.ScoreBoardView.Clear();
		this.ScreenInfoView.Clear();
		this.MiniView.Clear();
		this.BottomButtons.HideButton();
		if (this.m_nowGameComponent != null) {
			UnityEngine.Object.Destroy(this.m_nowGameComponent);
			this.m_nowGameComponent = null;
		}
	}
	
	private void DidTapRaid() {
		this.MiniView.SetEnableCardCamera(false);
		// The card camera is off while the scene change is attempted and comes back only if it
		// fails. The IsDestroyed check covers a callback that arrives after this screen is gone.
		YTSScreenNavigator.SharedInstance.GoToSceneRaid(delegate (bool bSuccess) {
			if (this.IsDestroyed) {
				return;
			}
			if (!bSuccess) {
				this.MiniView.SetEnableCardCamera(true);
			}
		});
	}
	
	private void DidTapOwnerVs() {
		this.MiniView.SetEnableCardCamera(false);
		YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(delegate(bool bSuccess) {
			if (this.IsDestroyed) {
				return;
			}
			if (!bSuccess) {
				this.MiniView.SetEnableCardCamera(true);
			}
		}, OwnerVersusScreen.Mode.Top);
	}
	
	private void DidTapAutoSell() {
		// Turning auto-sell off sends the request directly. Turning it on first asks for
		// confirmation in a dialog loaded from Resources.
		if (MissionData.IsCardAutoSell) {
			this.RequestSetAutoSell();
			return;
		}
		this.MiniView.SetEnableCardCamera(false);
		var dialogPrefab = "_Mission/Dialog_CardAutoSellConfirm";
		var autoSellConfirmObj = MCUIManager.CreateChildFromResources(null, dialogPrefab, typeof(GameObject)) as GameObject;
		var autoSellConfirm = autoSellConfirmObj.GetComponent<View_DialogYesNo>();
		// On Yes, RequestSetAutoSell switches the camera off again and switches it back on when
		// the response arrives.
		autoSellConfirm.DidTapYesEvent += delegate {
			this.RequestSetAutoSell();
			UnityEngine.Object.Destroy(autoSellConfirm.gameObject);
		};
		autoSellConfirm.DidTapNoEvent += delegate {
			UnityEngine.Object.Destroy(autoSellConfirm.gameObject);
			this.MiniView.SetEnableCardCamera(true);
		};
	}
	
	private void RequestSetAutoSell()
	{
		this.MiniView.SetEnableCardCamera(false);
		ReqApiSetAutoSell reqSetting = NetCommand.REQ_API_SET_AUTO_SELL.ToRequest() as ReqApiSetAutoSell;	
		// Sends the opposite of the current flag. The local flag and the button sprite change only
		// when the response is not an error. The camera is re-enabled whether or not the request
		// fails.
		reqSetting.auto_sell_flag = MissionData.IsCardAutoSell ? 0 : 1;
		reqSetting.ConnectToServer(delegate (NetResponse res) {  
			if (this.IsDestroyed) {
				return;
			}
			this.MiniView.SetEnableCardCamera(true);
			if (!res.IsError) {
				MissionData.IsCardAutoSell = !MissionData.IsCardAutoSell;					
				this.UpdateAutoSellButton();
			}
		});
	}
	
	private void UpdateAutoSellButton() {
		this.Sprites["AutoSellBtnSprite"].spriteName = MissionData.IsCardAutoSell ? "Mission_AutoSell_BtnOn" : "Mission_AutoSell_BtnOff";
	}
	
	/// <summary>
	/// Runs after each scroll pass. If the text has disappeared, it goes back to polling. Otherwise
	/// it refreshes the label and scrolls again.
	/// </summary>
	private void InitTicker() {
		string adText = this.GetTickerText();
		if (string.IsNullOrEmpty(adText)) {
			this.StartCoroutine("WaitTickerText");
		}
		else {
			this.Labels["PGM_EventMsg"].text = adText;
			this.StartCoroutine("MoveToAdText");
		}
	}
	
	private IEnumerator MoveToAdText() {
		
		this.Sprites["Mission_EventTextBG"].enabled = true;

		var label = this.Labels["PGM_EventMsg"];
		Vector3 localPosition = label.transform.localPosition;
		// The scroll-off distance is the label's scaled width plus a 10-unit margin.
		float len = label.transform.localScale.x * label.relativeSize.x + 10f;

		label.transform.localPosition = new Vector3(640f, localPosition.y, localPosition.z);
		
		// The label slides in from x = 640 to x = 10 over 2 s, holds for 2.5 s, then moves at 60
		// units/s until it is fully off to the left. For a label 300 wide, len = 310, so the
		// 320-unit exit takes about 5.3 s.
		Hashtable h1 = iTween.Hash("position", new Vector3(10f, localPosition.y, localPosition.z), "time", 2f, "islocal", true, "easetype", "easeOutQuart");
		Hashtable h2 = iTween.Hash("position", new Vector3(-len, localPosition.y, localPosition.z), "speed", 60f, "islocal", true, "easetype", "linear");
		iTween.MoveTo(label.gameObject, h1);
		// Polls the position rather than waiting a fixed time. The eased move ends exactly at 10,
		// which ends the loop.
		while(label.transform.localPosition.x > 10f) {
			yield return null;
		}
		yield return new WaitForSeconds(2.5f);
		iTween.MoveTo(label.gameObject, h2);
		while(label.transform.localPosition.x > -len) {
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		this.InitTicker();
	}
	
	private IEnumerator WaitTickerText() {
		
		// The background stays hidden while there is no text. The cache is checked again every
		// second.
		this.Sprites["Mission_EventTextBG"].enabled = false;
		string tickerText = this.GetTickerText();
		
		while (string.IsNullOrEmpty(tickerText)) {
			yield return new WaitForSeconds(1.0f);
			tickerText = this.GetTickerText();
		}
		
		this.Sprites["Mission_EventTextBG"].enabled = true;
		this.Labels["PGM_EventMsg"].text = tickerText;
		
		this.StartCoroutine("MoveToAdText");
	}
	
	private string GetTickerText() {
		var adBanner = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetAdBannerList] as RocGetAdBannerList;
		if (adBanner == null) return null;
		// Keeps entries whose Category is 8, whose IsImpossible is not 1, and whose start and end
		// times include the server time. Bounds are inclusive, and a time of 0 means that side is
		// open. The first match is used.
		var banners = from i in adBanner.AdBannerList
			where i.Category == 8 && i.IsImpossible != 1 && (i.StartTime == 0 || i.StartTime <= YTSNetManager.SharedInstance.ServerTime) && (i.EndTime == 0 || i.EndTime >= YTSNetManager.SharedInstance.ServerTime)
				select i;
		var adInfo = banners.FirstOrDefault();
		return (adInfo != null) ? adInfo.TickerText : null;
	}
}
