/*
 * Runs the burst challenge top screen. It shows the target player's name, rarity, card and
 * challenge title, and the cost in YC or tickets. It starts the challenge in free, YC-paid or
 * ticket mode through confirmation dialogs. Each path writes Mode and IsUseTicket into the shared
 * BurstChallengeData before GoNextSequence advances to the effect sequence. The card is rendered
 * by a camera above CardAnchor, which SetEnableCardDisp switches off while any dialog or detail
 * screen is over it. The card is switched back on when those close or the sequence change fails.
 */
using UnityEngine;
using System.Collections;
using System;
using PELDETRO;
using PELDETRO.BurstChallenge;
using BurstChallenge = PELDETRO.BurstChallenge;

/// <summary>
/// バーストチャレンジのTop画面
/// </summary>
public class Screen_BurstChallenge_Top : MCView {

	/// <summary>カード配置アンカー</summary>
	public GameObject   CardAnchor;

	/// <summary>挑戦回数タイトルに使用するオブジェクトの配列</summary>
	public GameObject[] GoChallengeTitleArray;

	/// <summary>ミッションから来た場合のタイトル</summary>
	public GameObject GoChallengeTitleMission;

	/// <summary>YC使用数と回数の表示</summary>
	public GameObject UseYCButton;

	/// <summary>YCチケット使用数と回数の表示</summary>
	public GameObject UseYCOrTicketButton;

	/// <summary>再生用のAnimation</summary>
	public Animation Anim;

	// 共通データ
	private BurstChallenge.BurstChallengeData commonData = null;

	// 支払い方法選択ダイアログ
	private View_Dialog_BurstChallengeWaySelect challengeWaySelectDlg = null;

	//---------------------------------------------   public メソッド   -------------------------------------------------------

	/// <summary>
	/// 破棄および解放処理 
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 開始：外部から呼ばれてこれが初めての起動する処理
	/// </summary>
	public void Init(BurstChallenge.BurstChallengeData data)
	{
		this.commonData = data;

		// Label and sprite lookups must be set up before the Init steps below write into Labels
		// and Sprites.
		InitInternalLabel();
		InitInternalSprite();

		InitTargetPlayerInfo ();
		InitTargetPlayerCard ();
		InitChallengeTitle ();
		InitUsePointButton ();

		StartCoroutine (InitSecretaryMessage ());

		// The card stays hidden until the achievement dialog callback runs.
		SetEnableCardDisp(false);

		Dialog_SecretaryWishAchievement.DispIfNecessary(() => {

			if(commonData.IsBootFromMission){
				// ミッションから遷移した場合は、ミッション後の秘書ダイアログを出してから表示する
				PELDETRO.FirstDescriptHelper.CheckDisp(FirstDescriptType.BurstChallengeFromMission,this.gameObject);
				// In the mission path, the card waits in EnableCardDisp until the explanation
				// screen opened by CheckDisp is gone.
				StartCoroutine(EnableCardDisp());
			}else{
				// 表示する
				this.SetEnableCardDisp(true);
			}
		});
	}

	/// <summary>
	/// Polls once per frame until no first-description screen is open, then shows the card.
	/// </summary>
	private IEnumerator EnableCardDisp(){
		// 秘書ダイアログが開いている時は待つ
		while(FirstDescriptHelper.NowScreen != null){
			yield return null;
		}
		// 表示する
		this.SetEnableCardDisp(true);
	}

	//---------------------------------------------   privateメソッド   -------------------------------------------------------

	/// <summary>
	/// 挑戦対象選手を表示
	/// </summary>
	private void InitTargetPlayerInfo ()
	{
		Labels["PGM_PlayerName"].text = commonData.TargetPlayerInfo.FullName;
		Sprites["RarityIcon"].spriteName = commonData.TargetPlayerInfo.Rarity.ToIconSpriteName();
	}

	/// <summary>
	/// 挑戦対象選手のカードを表示
	/// </summary>
	private void InitTargetPlayerCard()
	{
		CardLarge.Create(commonData.TargetPlayerInfo, (CardLarge card) => {
			// The card is created asynchronously, so it is discarded if the screen was destroyed
			// in the meantime.
			if (this.IsDestroyed) { UnityEngine.Object.Destroy(card.gameObject); return; }
			MCUIManager.AddChild(this.CardAnchor, card.gameObject);
		});
	}

	/// <summary>
	/// 挑戦タイトルを表示
	/// </summary>
	private void InitChallengeTitle()
	{
		// ミッションから来たらタイトルを分けて表示する
		if (commonData.IsBootFromMission) {
			GoChallengeTitleMission.SetActive(true);
		} else {
			// Titles are numbered from 1. Only the object whose number equals commonData.Count is
			// shown; Count 2 activates element 1. A Count outside 1..Length shows none.
			for (int i = 1; i <= GoChallengeTitleArray.Length; i++) {
				GoChallengeTitleArray [i - 1].SetActive (i == commonData.Count);
			}
		}
	}

	/// <summary>
	/// 使用ポイント表示（チケットか生YCが使用か）
	/// </summary>
	private void InitUsePointButton()
	{
		if(commonData.IsValidUseTicket) {
			this.UseYCOrTicketButton.SetActive(true);
			Labels ["PGM_YCLabel_Multi_Ev"].text = commonData.UseYCPoint.ToString();
			Labels ["PGM_Ticket_Multi_Ev"].text  = commonData.UseTicketValue.ToString();
		} else {
			this.UseYCButton.SetActive(true);
			Labels ["PGM_YCLabel_Multi"].text = commonData.UseYCPoint.ToString();
		}
	}

	/// <summary>
	/// 秘書メッセージの初期化（アニメーションが終了してから開始）
	/// </summary>
	private IEnumerator InitSecretaryMessage()
	{
		//アニメーション終わるまで待機
		while(Anim.isPlaying) yield return null;

		string message = Localization.instance.Get ("BURST_CHALLENGE_TOP_SECRETARY_MESSAGE");
		Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension> ().Play (message);
	}

	/// <summary>
	/// 選手をタップしたとき
	/// </summary>
	private void DidTapCard()
	{
		var detail = Screen_CardDetail.Create(commonData.TargetPlayerInfo, () => {
			this.SetEnableCardDisp(true);
		});
		// If no detail screen was created, the card is left visible.
		if (detail == null) return ;

		this.SetEnableCardDisp(false);
		var root = GameObject.FindWithTag("CardCameraAnchor");
		// The detail card is placed under the object tagged CardCameraAnchor; the detail view
		// itself is a child of this screen.
		MCUIManager.AddChild(root, detail.ViewDetail.CardAnchor);
		MCUIManager.AddChild(this.gameObject, detail.gameObject);
	}

	/// <summary>
	/// 無料で挑戦が押された
	/// </summary>
	private void DidTapFree()
	{
		// Mode and ticket flag are set before the dialog opens, so a later Yes advances with free
		// settings.
		commonData.Mode = ExecMode.Free;
		commonData.IsUseTicket = false;
		SetEnableCardDisp(false);

		// 疑似ダイアログ
		var dialog = (GameObject.Instantiate (Resources.Load("_BurstChallenge/_Top/Dialog_BurstChallenge_LegendaryCoachExperiences")) as GameObject).GetComponent<View_DialogYesNo> ();
		dialog.DidTapYesEvent += () => {
			GoNextSequence();
			GameObject.Destroy(dialog.gameObject);
		};

		dialog.DidTapNoEvent += () => {
			GameObject.Destroy(dialog.gameObject);
			SetEnableCardDisp(true);
		};
		dialog.Init(string.Empty);
	}

	/// <summary>
	/// 使用ポイント:YCが押された
	/// </summary>
	private void DidTapPaid()
	{
		commonData.Mode = ExecMode.Paid;
		commonData.IsUseTicket = false;
		SetEnableCardDisp(false);

		// 所持ポイントが足りているか
		if(!IsExecBurstChallenge()) {
			// The message is formatted with the YC cost, and the screen stops here without opening
			// the practice dialog.
			string common = string.Format (Localization.instance["BURST_CHALLENGE_ERROR_LACK_OF_YC"], commonData.UseYCPoint);

			// YC不足のダイアログ
			var dialog = Dialog_LackOfYC.Create();
			dialog.Init(common, () => {

				// ダイアログを落とした時に、カードの表示がOFFになっていたらONにする。
				if(challengeWaySelectDlg != null) return ;
				SetEnableCardDisp(true);
			});
			return ;
		}

		// 疑似ダイアログ
		var dialog2 = (GameObject.Instantiate (Resources.Load("_BurstChallenge/_Top/Dialog_BurstChallenge_LegendaryCoachPractice")) as GameObject).GetComponent<View_Dialog_BurstChallenge_LegendaryCoachPractice> ();
		dialog2.DidTapYesEvent += () => {
			GoNextSequence();
		};
		
		dialog2.DidTapNoEvent += () => {
			
			// ダイアログを落とした時に、カードの表示がOFFになっていたらONにする。
			if(challengeWaySelectDlg != null) return ;
			SetEnableCardDisp(true);
		};
		// Passing zero tickets puts the practice dialog in YC mode.
		dialog2.Init(commonData.UseYCPoint, 0, 0);
	}

	/// <summary>
	/// 使用ポイント:YCかチケットが押された
	/// </summary>
	private void DidTapPaidOrUsedTicket()
	{
		SetEnableCardDisp(false);

		// 疑似ダイアログ
		var go = GameObject.Instantiate (Resources.Load("_BurstChallenge/_Top/Dialog_BurstChallengeWaySelect")) as GameObject;
		this.challengeWaySelectDlg = go.GetComponent<View_Dialog_BurstChallengeWaySelect> ();
		// The YC choice reuses DidTapPaid, which sets Paid mode without ticket and checks YC.
		challengeWaySelectDlg.DidTapPaidYCEvent += (() => { 

			// チケット状況をFalse
			this.DidTapPaid();
			
		});
		
		challengeWaySelectDlg.DidTapUseTicketEvent += (() => { 
			
			// 疑似ダイアログ
			var dialog = (GameObject.Instantiate (Resources.Load("_BurstChallenge/_Top/Dialog_BurstChallenge_LegendaryCoachPractice")) as GameObject).GetComponent<View_Dialog_BurstChallenge_LegendaryCoachPractice> ();
			dialog.DidTapYesEvent += () => {

				// 実行状態をPaidに
				this.commonData.Mode = ExecMode.Paid;

				// チケット状態をtrue
				this.commonData.IsUseTicket = true;
				GoNextSequence();
			};

			// Zero YC with a nonzero ticket cost puts the dialog in ticket mode, showing current
			// and remaining tickets.
			dialog.Init(0, commonData.UseTicketValue, commonData.HaveNowTicketValue);
		});
		
		challengeWaySelectDlg.DidTapBackEvent += (() => {
			SetEnableCardDisp(true);
		});
		challengeWaySelectDlg.Init(commonData);
	}

	/// <summary>
	/// Free mode always passes. Otherwise the owned YC must be at least the cost: 1000 owned
	/// against a cost of 1000 leaves 0 and passes, while 999 fails.
	/// </summary>
	private bool IsExecBurstChallenge()
	{
		if(commonData.Mode == ExecMode.Free) return true;

		int ownYc = YTSApp.SharedInstance.MyUser.GetNowPoint(GachaPointType.YC);
		int diff = ownYc - commonData.UseYCPoint;

		return 0 <= diff;
	}

	// 次のシーケンスへ進む
	private void GoNextSequence()
	{
		// ダイアログを破棄
		if (challengeWaySelectDlg != null) {
			// Closes the way-select dialog if the challenge was started through it, since that
			// dialog does not close itself on YC or ticket choice.
			GameObject.Destroy (challengeWaySelectDlg.gameObject);
			challengeWaySelectDlg = null;
		}
		SetEnableCardDisp (false);

		//次のシーケンスに進む
		commonData.GoNextSequence(Sequence.Effect, (bool bSuccess) => {
			// 失敗したので、カードは見せた方が良かろう
			if(!bSuccess) this.SetEnableCardDisp(true);
		});
	}

	private void SetEnableCardDisp(bool bEnable)
	{
		// The camera that draws the card sits on CardAnchor's parent, so toggling it hides or
		// shows the card without destroying it.
		var cameraRoot = CardAnchor.transform.parent;
		cameraRoot.gameObject.camera.enabled = bEnable;
	}
}
