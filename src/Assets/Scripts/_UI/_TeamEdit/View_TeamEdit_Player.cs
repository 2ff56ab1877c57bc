/*
 * One player slot on the team edit screens. Init activates the slot, fills its icons and labels
 * from an OwnPlayerCard, and loads a small card image under CardAnchor asynchronously. A slot that
 * has not been initialized by the time Start runs hides itself. A tap passes the player to
 * DidTapDelegate, a long press toggles the position lock, and ChangePlayer swaps the players and
 * card objects of two slots. Two flags decide which detail panel is visible: whether detail may be
 * shown at all, and whether the user chose detail.
 */
using UnityEngine;
using PELDETRO;
using System;

// 選手表示一つ一つのスクリプト
public class View_TeamEdit_Player : MCView
{
	public PELDETRO.TeamSet.Position Position;
	
	// Inspectorで設定したカードを切り替えて表示する ここに作ったカードのクローンを入れる
	public GameObject CardAnchor;
	
	// スペシャルエフェクトを表示するかのスプライト
	public UIPanel DetailOn;
	public UIPanel DetailOff;
	
	public Action<OwnPlayerCard> DidTapDelegate;
	
	protected OwnPlayerCard m_player;

    /// <summary>
    /// Captured in Awake so that each new name is scaled from the same starting size.
    /// </summary>
    private Vector3 m_defalutNameLabelScale;

	/// <summary>
	/// Set only by Init. Start hides the slot while it is false, and DidPress ignores taps.
	/// </summary>
	private bool m_bInitEnd;
	/// <summary>
	/// The user's choice of detail display. DidChangeDetail records it even while detail is
	/// disabled, so enabling detail again restores it.
	/// </summary>
	private bool m_bDispDetailOn = true;
    private bool m_bEnableDetail = true;
    
    public bool IsPosLock
    {
        get { return m_player.IsPosLock; }
    }

    public bool IsDispCard
    {
        get;
        private set;
    }

    void Awake()
    {
        InitInternalLabel();
        if (Labels.ContainsKey("PGM_PlayerName"))
        {
            m_defalutNameLabelScale = Labels["PGM_PlayerName"].transform.localScale;
        }
        IsDispCard = false;
    }

	/// <summary>
	/// A slot that Init has not filled by this point is hidden; a later Init activates it again.
	/// </summary>
	void Start ()
	{
		if (m_bInitEnd == false)
		{
			// 空である場合はOFFる
			gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Buttons and sprites are collected here rather than in Awake, and InitDisp must come after
	/// that because it reads those dictionaries.
	/// </summary>
	public void Init(OwnPlayerCard player)
	{
		gameObject.SetActive (true);
		InitInternalButton();
		InitInternalSprite();

		InitDisp(player);

		InitCard(player);

		m_bInitEnd = true;
	}
	
	protected virtual void InitDisp(OwnPlayerCard player)
	{
		m_player = player;
		// 星-----------
		if (Sprites.ContainsKey("LevelMax"))
        {
            Sprites["LevelMax"].enabled = m_player.IsLevelMax;
        }
		if( Sprites.ContainsKey("RankIcon") )
		{
			// ランク表示
            Sprites["RankIcon"].spriteName = m_player.GetTotalPowerSpriteName();

        }

        if (Sprites.ContainsKey("Condition"))
        {
            // コンディション
            Sprites["Condition"].spriteName = m_player.GetConditionSpriteName();
        }

        // 特効
        if (Sprites.ContainsKey("TokkouIcon"))
        {
            Sprites["TokkouIcon"].enabled = m_player.IsEnableSpecialEffect;
        }
        if (Buttons.ContainsKey("ConditionButton"))
        {
            Buttons["ConditionButton"].SetEnable(m_player.IsEnableSpecialEffect);
        }
			
		// 固定
		if (Sprites.ContainsKey("Protect"))
		{
			Sprites["Protect"].enabled = m_player.IsPosLock;
		}
		
		// バーストマーク
		if (Sprites.ContainsKey("BurstIcon"))
		{
			// バーストスキルを持っていたら表示
            Sprites["BurstIcon"].enabled = m_player.IsBurst;
		}
		
		// 選手レベルBG
		if (Sprites.ContainsKey("LevelBG"))
		{
			// Limit-broken players get background 3, players above level 1 get background 2, and
			// everyone else gets background 1. For example, a level 1 player with one limit-up
			// gets "Roster_LevelBg_3".
			string spriteName = "Roster_LevelBg_1";
			if (player.LimitUpCount > 0)
			{
				spriteName = "Roster_LevelBg_3";
			}
			else if (player.Level > 1)
			{
				spriteName = "Roster_LevelBg_2";
			}
			
			Sprites["LevelBG"]. spriteName = spriteName;
		}
		
		// 選手レベル-----------
		if (Labels.ContainsKey("PGM_PlayerLevel"))
		{
			// The format pads the level to two characters, so level 5 appears as "Lv. 5".
			Labels["PGM_PlayerLevel"].text = string.Format("Lv.{0,2}", player.Level);
		}
		
		// 選手名-----------
		if (Labels.ContainsKey("PGM_PlayerName"))
		{
			if (Sprites.ContainsKey("NameBG"))
			{
                Labels["PGM_PlayerName"].transform.localScale = m_defalutNameLabelScale;

                // 背景の大きさに合わせる
                float scaling = Sprites["NameBG"].transform.localScale.x;

				player.SetFullNameScaleToLabel(Labels["PGM_PlayerName"], scaling);
			}
			else
			{
				Labels["PGM_PlayerName"]. text = player.FullName;
			}
		}
	}
	
	private void InitCard(OwnPlayerCard player)
	{
		// 念のため消す
		CardSmall smallCard = CardAnchor.GetComponentInChildren<CardSmall>();
		// If the existing card already shows this player, it is kept. Otherwise it is destroyed,
		// and IsDispCard stays false until the new card arrives.
		if (smallCard != null)
		{
			if (smallCard.Info.ID == player.ID)
			{
				return;
			}
			
			UnityEngine.Object.Destroy(smallCard.gameObject);
            IsDispCard = false;
		}

        CardSmall.CreateForSprite(player, (CardSmall card) => {
            // Card creation finishes later. If the slot was destroyed in the meantime, the new
            // card is destroyed as well.
            if (IsDestroyed)
            {
                Destroy(card.gameObject);
                return;
            }
            // チーム編成は今シーズンチャレンジ優先で表示
            card.DispSeason();

            // 入れ替え
            MCUIManager.AddChild(CardAnchor, card.gameObject);
            IsDispCard = true;
        });
	}
	
	/// <summary>
	/// Swaps positions in the data, redraws each slot with the other slot's player, then moves the
	/// card objects between the two anchors. Both slots must already hold a CardSmall child.
	/// </summary>
	public void ChangePlayer(View_TeamEdit_Player target)
	{
		// 入れ替える
		m_player.ChangePosition( target.m_player);

		// This slot's player is kept because InitDisp overwrites m_player.
		OwnPlayerCard tmp = m_player;
		InitDisp(target.m_player);
		target.InitDisp(tmp);
		
		GameObject souseCard = CardAnchor.GetComponentInChildren<CardSmall>().gameObject;
		GameObject targetCard = target.CardAnchor.GetComponentInChildren<CardSmall>().gameObject;
		
		MCUIManager.AddChild(CardAnchor, targetCard);
		MCUIManager.AddChild(target.CardAnchor, souseCard);
	}

	// 特効詳細ボタンON/OFF
	public virtual void SetEnableDetail(bool bOn)
	{
        // An unchanged value returns early. Enabling detail restores the last chosen panel through
        // DidChangeDetail.
        if (m_bEnableDetail == bOn)
        {
            return;
        }

        m_bEnableDetail = bOn;

		if(m_bEnableDetail)
		{
			DidChangeDetail(m_bDispDetailOn);

            // 裏にあるのでなくす
            if (Sprites.ContainsKey("Condition"))
            {
                Sprites["Condition"].enabled = true;
            }

            // 特効
            if (Sprites.ContainsKey("TokkouIcon"))
            {
                // チーム編成はSpriteObjectもOff
                Sprites["TokkouIcon"].gameObject.SetActive(true);
            }
            
        	
		}
		else
		{
			// Disabling detail hides both detail panels and the condition sprite, and deactivates
			// the special-effect icon object.
			DetailOn.enabled = DetailOff.enabled = false;

            // 裏にあるので消す
            if (Sprites.ContainsKey("Condition"))
            {
                Sprites["Condition"].enabled = false;
            }

            // 特効
            if (Sprites.ContainsKey("TokkouIcon"))
            {
                // チーム編成はSpriteObjectもOff
                Sprites["TokkouIcon"].gameObject.SetActive(false);
            }
		}
	}
	
	// おおまかUIと詳細UIを切り替える
	public void DidChangeDetail(bool bOn)
	{
		m_bDispDetailOn = bOn;
		if(m_bEnableDetail)
		{
			DetailOn.enabled = bOn;
			DetailOff. enabled = !bOn;
		}
	}
	
	private void DidLongPress()
	{
		// Long presses do nothing during the tutorial. Otherwise the lock is toggled and the
		// Protect sprite is refreshed.
		if( YTSApp.SharedInstance. IsTutorial )
		{
			return;
		}

		UnityEngine.Debug.Log ("DidLongPress");
		m_player.SwitchPosLock();

		// 固定
		if (Sprites.ContainsKey("Protect"))
		{
			Sprites["Protect"].enabled = m_player.IsPosLock;
		}
	}

    void DidPress()
    {
        if (m_bInitEnd == false)
        {
            return;
        }

		DidTapDelegate(m_player);
	}

    private void DidTapCondition()
    {
        // The detail view opens only for players with a special effect, which matches InitDisp
        // enabling the condition button only for them.
        if (m_player.IsEnableSpecialEffect)
        {
            View_DialogSpecialEffectDetail.OpenWebView(m_player.SpecialEffect, null);
        }
    }
}
