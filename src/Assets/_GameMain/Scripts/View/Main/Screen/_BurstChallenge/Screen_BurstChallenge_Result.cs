/*
 * Shows the result screen of a burst challenge: a secretary message, the before-and-after values
 * of six abilities, and a large image of the awakened card. Init must be called first. It stores
 * the shared challenge data, then counts friends, and only then calls InitDisp, which fills the
 * secretary, the status labels and the card in that order. The friend flag set in Init picks both
 * the secretary's message and whether DidTapNext moves to the Share or the Finish sequence.
 */
using UnityEngine;
using PELDETRO;
using BurstChallenge = PELDETRO.BurstChallenge;

/// <summary>
/// バーストチャレンジ　リザルト画面
/// </summary>
public class Screen_BurstChallenge_Result : MCView {

	/// <summary>カード配置アンカー：Inspector上で設定</summary>
	public GameObject CardAnchor = null;

	// 共通データ
	private BurstChallenge.BurstChallengeData commonData = null;

	// 秘書メッセージ
	private UILabelChangeSpeedExtension secretaryLabel;

	// 友達がいるか
	private bool bExistFriend = false;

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
	public void Init (BurstChallenge.BurstChallengeData data)
	{
		// The later Init steps read commonData, so it has to be stored first.
		this.commonData = data;

		InitInternalLabel();
		InitInternalSprite();

		// Only users in the Friend state are counted. A count of zero leaves bExistFriend false.
		var friendCount = YTSApp.SharedInstance.MyUser.FriendList.GetFriendNumByState(FriendUserState.Friend);
		this.bExistFriend = 0 < friendCount;;

		InitDisp();
	}

	//---------------------------------------------   privateメソッド   -------------------------------------------------------

	/// <summary>
	/// 各情報を表示
	/// </summary>
	private void InitDisp()
	{
		InitSecretary ();
		InitViewStatus ();
		InitCard ();
	}

	/// <summary>
	/// 秘書を表示
	/// </summary>
	private void InitSecretary()
	{
		string message = Localization.instance.Get("BURST_CHALLENGE_SUCCESS");
		// With no friends, the alone variant of the message replaces the default one.
		if (!this.bExistFriend) {
			message = Localization.instance.Get("BURST_CHALLENGE_SUCCESS_ALONE");
		}

		// The label is cached so that DidTapMsg can page through the message later.
		this.secretaryLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		secretaryLabel.Play(message);
	}

	/// <summary>
	/// カードの能力値を表示
	/// </summary>
	private void InitViewStatus()
	{
		var InitialPlayer   = this.commonData.TargetPlayerInfo; // カードの初期値を現したもの
		var CurrentdPlayer = this.commonData.AwakenPlayerInfo; // カードの開花後を現したもの

		Labels["PGM_ResultText"].text   = string.Format(Localization.instance.Get("BURST_CHALLENGE_AROUSAL"), CurrentdPlayer.FullName);
		// The format gets the awakened card's current burst count and the data's MaxArousalNum.
		Labels["PGM_Power_A"].text		= string.Format(Localization.instance.Get("BURST_CHALLENGE_COUNT"), CurrentdPlayer.BurstAbility.BurstCount, commonData.MaxArousalNum);

		// Label slots 0 to 5 get a different set of abilities for pitchers than for fielders. A
		// pitcher still shows the bat skill, bat power and run abilities in slots 0, 2 and 4.
		if (CurrentdPlayer.IsTypePitcher) {
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(1, PlayerAbility.PitcherBall_Max, InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(2, PlayerAbility.FielderBatPower, InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(3, PlayerAbility.PitcherControl,  InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(4, PlayerAbility.FielderRun,      InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(5, PlayerAbility.PitcherMental,   InitialPlayer, CurrentdPlayer);
		} else {
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(1, PlayerAbility.FielderBatPower, InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(2, PlayerAbility.FielderRun, 	  InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(3, PlayerAbility.FielderThrow, 	  InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(4, PlayerAbility.FielderDefence,  InitialPlayer, CurrentdPlayer);
			InitDispAbilityUnit(5, PlayerAbility.FielderMental,   InitialPlayer, CurrentdPlayer);
		}
	}

	/// <summary>
	/// 能力値の表示
	/// </summary>
	/// <param name="idx">能力値を表示したいラベルのIndex</param>
	/// <param name="pa">対象の能力値</param>
	/// <param name="before">覚醒前のカード情報</param>
	/// <param name="after">覚醒後のカード情報</param>
	private void InitDispAbilityUnit(int idx, PlayerAbility pa, OwnPlayerCard before ,OwnPlayerCard after)
	{
		// Both cards are asked for the same ability, so the difference between them is the gain
		// from awakening.
		int aft = after.GetAbility (pa);
		int bef = before.GetAbility (pa);

		Labels    ["PGM_AbilityLabel" + idx].text = OwnPlayerCard.GetAbilityStr(pa, after.IsTypePitcher);
		// For example, with aft 65 and bef 58 the label reads "65 (+7)".
		Labels    ["PGM_AbilityNum" + idx].text	  = aft.ToString() + " (+" + (aft - bef ).ToString() + ")";

		// Sprite A shows the rank before awakening and sprite B the rank after.
		Sprites ["AbilityRank" + idx + "_A"].spriteName = before.GetAbilityRank (pa).ToSpriteName ();
		Sprites ["AbilityRank" + idx + "_B"].spriteName = after .GetAbilityRank (pa).ToSpriteName ();
	}

	/// <summary>
	/// カードを表示
	/// </summary>
	private void InitCard()
	{
		// The card arrives through a callback. If this screen was destroyed in the meantime, the
		// new card object is destroyed instead of being parented under CardAnchor.
		CardLarge.Create(commonData.AwakenPlayerInfo, (CardLarge obj)=>{
			if (this.IsDestroyed) {
				GameObject.Destroy(obj.gameObject);
				return;
			}
			MCUIManager.AddChild(CardAnchor, obj.gameObject);
		});
	}

	/// <summary>
	/// 次へボタンが押された
	/// </summary>
	private void DidTapNext()
	{
		// The card is hidden during the sequence change.
		this.CardAnchor.SetActive (false);

		// 友達がいるかどうかで、遷移先シーケンスを切り替える。
		var sequence = this.bExistFriend ? BurstChallenge.Sequence.Share : BurstChallenge.Sequence.Finish;
		// The callback shows the card again only when the change reports failure, so the user
		// stays on this screen with the card visible.
		this.commonData.GoNextSequence(sequence, (bool bSuccess) => {
			// 失敗したのでカードを再表示する
			if(!bSuccess) this.CardAnchor.SetActive(true);
		});
	}

	/// <summary>
	/// 秘書の吹き出しが押されたとき
	/// </summary>
	private void DidTapMsg()
	{
		// The null check ignores taps that come before InitSecretary has cached the label.
		if (this.secretaryLabel != null) secretaryLabel.GoNextPage();
	}

}
