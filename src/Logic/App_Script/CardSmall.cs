/*
 * Builds and drives the small player card used in lists. Static factories ask the card assets for
 * the card object, attach this component and a drag-aware button messenger that calls DidTap by
 * name, then run Init with the card data and an optional tap callback before handing the card to
 * the caller. Init chooses background and frame sprites by raw rarity and card year. Tap callbacks
 * can open a detail screen or the large-card screen, and the card destroys either screen along
 * with itself. The burst-mark overloads apply their flag after Init, which resets the mark to off.
 */
using UnityEngine;
using System;

/// <summary>
/// 小さいカード
/// </summary>
public class CardSmall : MCView
{
	/// <summary>
	/// Set only by Init, so it is null until the asynchronous creation callback has run.
	/// </summary>
	public PELDETRO.PlayerCard Info { get; private set; }

    /// <summary>
    /// Rows are indexed by CardYear - 2013 and columns by SeasonID, so only years 2013–2015 and
    /// season IDs 0–3 index inside the table. DispSeason may add "N" to the chosen name.
    /// </summary>
    static readonly string[][] SEASON_SPRITE_TBL =
    {
        new string[]{ "", "V13O", "V13S", "V13F" }, // '13
        new string[]{ "", "V14O", "V14S", "V14F" }, // '14
        new string[]{ "", "V15O", "V15S", "V15F" }, // '15
    };
	
	/// <summary>
	/// Invoked from DidTap. It is null for sprite-only cards and is cleared in OnDestroy.
	/// </summary>
	System.Action<CardSmall> m_didTapDelegate;
	
	Screen_CardDetail m_detailView;
	Screen_CardLarge m_largeCardView;
	
	/// <summary>
	/// True while CreateDetailView holds the global input lock, so that OnDestroy can release the
	/// lock if the card is destroyed during the delay.
	/// </summary>
	bool m_lockingInput = false;

    /// <summary>
    /// ボタン機能なし、カードリスト画面のスクロールビューの子アイテム用(選手登録)
    /// </summary>
    /// <param name="cardInfo"></param>
    /// <param name="didLoad"></param>
    public static void CreateForSprite(PELDETRO.PlayerCard cardInfo, System.Action<CardSmall> didLoad)
    {
        // Destroying the collider and button components makes the sprite-only card untappable, and
        // Init gets no tap callback.
        Create(cardInfo, (card) =>
        {
            // ボタン機能なし。スプライトのみのコンポーネント
            Destroy(card.collider);
            Destroy(card.GetComponent<UIButtonColor>());
            Destroy(card.GetComponent<UIButtonSound>());
            card.Init(cardInfo);
            didLoad(card);
        });
    }

    /// <summary>
    /// ボタン機能あり
    /// </summary>
    /// <param name="cardInfo"></param>
    /// <param name="didTap"></param>
    /// <param name="didLoad"></param>
    public static void CreateForButton(PELDETRO.PlayerCard cardInfo, System.Action<CardSmall> didTap, System.Action<CardSmall> didLoad)
    {
        Create(cardInfo, (card) =>
        {
            card.Init(cardInfo, didTap);
            didLoad(card);
        });
    }

    /// <summary>
    /// 選手画像を選ぶと詳細表示へ遷移するもの。使用ビュー：ユーザ登録選手一覧・チーム登録選手一覧・アイテム使用
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForDetailButton(PELDETRO.OwnPlayerCard player, System.Action<CardSmall> didLoad)
    {
        CreateForButton(player, (c) => 
                        {                  
                            // The card may have been destroyed between the tap and this callback;
                            // in that case no detail view is opened.
                            if(c.IsDestroyed) return;
                            c.CreateDetailView(player);
                        }, (card) => 
                        {
            didLoad(card);
        });
    }

    /// <summary>
    /// 大きいカードへの遷移： スタメン選手変更・図鑑で使用
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForLargeCardButton(PELDETRO.PlayerCard player, System.Action<CardSmall> didLoad)
    {
        CreateForButton(player, (c) =>
        {
            if (c.IsDestroyed) return;
            c.CreateCardLargeView(player);
        }, (card) =>
        {
            didLoad(card);
        });
    }

    /// <summary>
    /// Create Common.
    /// </summary>
    /// <param name="cardInfo"></param>
    /// <param name="didLoad"></param>
    static void Create(PELDETRO.PlayerCard cardInfo, System.Action<CardSmall> didLoad)
    {
        // Creation is asynchronous. The messenger targets this GameObject and invokes the method
        // named "DidTap", so renaming DidTap breaks taps. Info is still unset when didLoad runs
        // here, so each caller must run Init itself, as the public factories do.
        YTSApp.SharedInstance.CardAssets.CreateCardSmall(cardInfo, go =>
        {
            CardSmall card = go.AddComponent<CardSmall>();
            UIButtonMessageOnDragPanel btnMessager = go.AddComponent<UIButtonMessageOnDragPanel>();
            btnMessager.target = go;
            btnMessager.functionName = "DidTap";
            didLoad(card);

        });
    }

    /// <summary>
    /// ボタン機能なし、カードリスト画面のスクロールビューの子アイテム用(選手登録)．片端情報表示可否指定付
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForSprite(PELDETRO.PlayerCard cardInfo, bool bEnableBurstIcon, System.Action<CardSmall> didLoad)
    {
        // DidCreateProc runs after the inner factory's Init has turned the burst mark off, so the
        // requested flag is the value that remains.
        CreateForSprite(cardInfo, (c) => { DidCreateProc(c, bEnableBurstIcon, didLoad); });
    }

    /// <summary>
    /// ボタン機能あり．片端情報表示可否指定付
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForButton(PELDETRO.PlayerCard cardInfo, bool bEnableBurstIcon, System.Action<CardSmall> didTap, System.Action<CardSmall> didLoad)
    {
        CreateForButton(cardInfo, didTap, (c) => { DidCreateProc(c, bEnableBurstIcon, didLoad); });
    }

    /// <summary>
    /// 選手画像を選ぶと詳細表示へ遷移するもの。使用ビュー：ユーザ登録選手一覧・チーム登録選手一覧・アイテム使用．片端情報表示可否指定付
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForDetailButton(PELDETRO.OwnPlayerCard player, bool bEnableBurstIcon, System.Action<CardSmall> didLoad)
    {
        CreateForDetailButton(player, (c) => { DidCreateProc(c, bEnableBurstIcon, didLoad); });
    }

    /// <summary>
    /// 大きいカードへの遷移： スタメン選手変更・図鑑で使用．片端情報表示可否指定付
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didLoad"></param>
    public static void CreateForLargeCardButton(PELDETRO.PlayerCard player, bool bEnableBurstIcon, System.Action<CardSmall> didLoad)
    {
        CreateForLargeCardButton(player, (c) => { DidCreateProc(c, bEnableBurstIcon, didLoad); });
    }

    /// <summary>
    /// 指定コールバックとユーザ指定コールバックを共通二次指定コールバックに割り当てる．片端情報表示可否指定付
    /// </summary>
    /// <param name="c"></param>
    /// <param name="bEnable"></param>
    /// <param name="didLoad"></param>
    private static void DidCreateProc(CardSmall c, bool bEnable, System.Action<CardSmall> didLoad) {
        c.SetEnableBurstIcon(bEnable);
        didLoad(c);
    }

    void Init(PELDETRO.PlayerCard info, System.Action<CardSmall> didTap = null)
	{
		Info = info;
		
		m_didTapDelegate = didTap;
		
		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
        
        // The version sprite stays hidden until DispSeason is called.
        if (Sprites.ContainsKey("Version"))
        {
            Sprites["Version"].enabled = false;
        }
        SetEnableBurstIcon(false);
		
		if((int)info.RarityRaw >= 10)
		{// 限定以上なら特製フレーム背景
			RemoveSprite("BG");
			RemoveSprite("FrameFront");
            RemoveSprite("FrameBack");
		}
		else
		{// カード年形分育ける
			// The card year selects the sprite set. 2013 and 2014 have their own branches, and
			// every other year falls to the last branch with CardFrame24–27. Within each year, raw
			// rarity above 1 uses a different frame pair.
			if (Info.CardYear == 2013)
			{
                Sprites["BG"].spriteName = "Bg_" + PELDETRO.Card_Ext.GetShortName(info.RarityRaw);

                // For 2013, FrameBack keeps its prefab sprite when raw rarity is above 1 and is
                // removed otherwise.
                if ((int)info.RarityRaw > 1)
                {
                    Sprites["FrameFront"].spriteName = "CardFrame01";
                }
                else {
                    RemoveSprite("FrameBack");
                }
			}
			else if (Info.CardYear == 2014)
			{
                InitBGFor2014(Info);

                if ((int)info.RarityRaw > 1)
                {
                    Sprites["FrameFront"].spriteName = "CardFrame05";
                    Sprites["FrameBack"].spriteName = "CardFrame06";
                }
                else
                {
                    Sprites["FrameFront"].spriteName = "CardFrame04";
                    RemoveSprite("FrameBack");
                }
			}
			else
			{
                InitBGFor2014(Info);
                if ((int)info.RarityRaw > 1)
                {
                    Sprites["FrameFront"].spriteName = "CardFrame26";
                    Sprites["FrameBack"].spriteName = "CardFrame27";
                }
                else
                {
                    Sprites["FrameFront"].spriteName = "CardFrame24";
                    Sprites["FrameBack"].spriteName = "CardFrame25";
                }
			}
		}
	}

    /// <summary>
    /// Star and SuperStar get dedicated "Bg14_" backgrounds. Other rarities use the same "Bg_" plus
    /// short-name formula as the 2013 branch.
    /// </summary>
    private void InitBGFor2014(PELDETRO.PlayerCard info) {
        if (info.RarityRaw == PELDETRO.CardRarityRaw.Star)
        {
            Sprites["BG"].spriteName = "Bg14_S";
        }
        else if (info.RarityRaw == PELDETRO.CardRarityRaw.SuperStar)
        {
            Sprites["BG"].spriteName = "Bg14_SS";
        }
        else
        {
            Sprites["BG"].spriteName = "Bg_" + PELDETRO.Card_Ext.GetShortName(info.RarityRaw);
        }
    }

    protected override void OnDestroy()
    {
        m_didTapDelegate = null;

        // Child screens are destroyed together with the card, so they cannot outlive it.
        if (m_detailView != null)
        {
            Destroy(m_detailView.gameObject);
            m_detailView = null;
        }

        if (m_largeCardView != null)
        {
            Destroy(m_largeCardView.gameObject);
            m_largeCardView = null;
        }

        // Only the first UITexture found among the children has its texture and material
        // references cleared.
        var texture = GetComponentInChildren<UITexture>();
        if (texture != null)
        {
            texture.material.mainTexture = null;
            texture.material = null;
        }

        // Releases the input lock if the card is destroyed within the 0.1 s before
        // DidDispDetailView runs.
        if ( m_lockingInput )
        {
            MCUIManager.SharedInstance.LockInput = false;
        }
        
        base.OnDestroy();
    }

	void DidTap()
	{
		if (m_didTapDelegate != null)
		{
			m_didTapDelegate(this);
		}	
	}
	/**
	 * 卡詳細カード表示
	 */
	
	void CreateDetailView(PELDETRO.OwnPlayerCard player)
	{
		// One detail view per card: a second tap while it is open does nothing.
		if (m_detailView != null)
			return;
		
		MCUIManager.SharedInstance.LockInput = true;
		m_lockingInput = true;
		
		var anchor = GameObject.FindWithTag("CardCameraAnchor");
		
		// The close callback clears the field, so a later tap can open a new view.
		m_detailView = Screen_CardDetail.Create(player, () => {
			m_detailView = null;
		});
		
		if (anchor != null)
		{
			// Moves the detail card's anchor under the tagged camera anchor when one exists; the
			// screen object itself stays where it was created.
			MCUIManager.AddChild(anchor, m_detailView.ViewDetail.CardAnchor);
		}
		
		var uiroot = m_detailView.gameObject.AddComponent<UIRoot>();
		uiroot.automatic = false;
		uiroot.manualHeight = 960;
		
		// カメラ切替と同時に表示すると重なるので少しずらす
		m_detailView.ViewDetail.CardAnchor.transform.localPosition += new Vector3(6000, 0, 0);
		
		// After 0.1 s, DidDispDetailView shifts the anchor back by the same 6000 and releases the
		// lock. Invoke looks the method up by its name.
		Invoke("DidDispDetailView", .1f);
	}
	
	void DidDispDetailView()
	{
		// The view may have closed during the delay, but the input lock is released either way.
		if (m_detailView != null)
		{
			m_detailView.ViewDetail.CardAnchor.transform.localPosition -= new Vector3(6000, 0, 0);
		}
		
		MCUIManager.SharedInstance.LockInput = false;
		m_lockingInput = false;
	}
	
	/**
	 * 大きいカード表示
	 */
	void CreateCardLargeView(PELDETRO.PlayerCard player)
	{
		if (m_largeCardView != null)
			return;
		
		var anchor = GameObject.FindWithTag("CardCameraAnchor");
		
		// Screen_CardLarge.Create returns the already open instance if there is one, so this field
		// may then hold a screen opened elsewhere. Level 1 is passed for every card.
		m_largeCardView = Screen_CardLarge.Create(player.ID, 1, () => {
			m_largeCardView = null;
		});
		
		if (anchor != null)
		{
			MCUIManager.AddChild(anchor, m_largeCardView.CardAnchor);
		}
	}
    /// <summary>
    /// バーストマークを表示するかどうか
    /// </summary>
    /// <param name="bEnable"></param>
    private void SetEnableBurstIcon(bool bEnable)
    {
        if (Sprites.ContainsKey("BurstMark"))
        {
            Sprites["BurstMark"].enabled = bEnable;
        }
    }

    public void DispSeason()
    {
        if (!Sprites.ContainsKey("Version"))
            return;

        // For example, CardYear 2014 with SeasonID 2 selects "V14S". That becomes "V14SN" when the
        // first batting-analysis item has players_year 2014 and season_id 2.
        int arrayPos = Info.CardYear - 2013;

        var param = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_batting_analyze_0>();
        // Only the first item is compared, so the parameter list must not be empty.
        var analyze = param.items [0];

        var frame = SEASON_SPRITE_TBL[arrayPos][Info.SeasonID];

        if (Info.CardYear == analyze.players_year && Info.SeasonID == analyze.season_id)
        { // 選手データ年度とシーズンがバッティング集計データ基準年度とシーズンに一致
            frame = frame + "N";
        }

        var version = Sprites["Version"];
        version.atlas = YTSApp.SharedInstance.CardAssets.VersionAtlas;
        version.spriteName = frame;
        version.enabled = true;
    }
}
