/*
 * Shows one player row in the gacha result. Init builds the sprite and button lookups, fills the
 * profile through the View_PlayerInfo component on the same object, toggles the special-effect
 * markers and requests a small card image for CardAnchor. Prefab loads the prefab once into a
 * static field that every instance shares, and Dispose clears that field.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// ガチャの結果シーンに表示する一連枠選手データビュー
/// </summary>
public class View_ListItem_ScoutCardEleven : MCView
{
    public GameObject CardAnchor;

    // カードプレハブ
    private static GameObject m_prefab;

    /// <summary>表示中の選手情報</summary>
    private OwnPlayerCard m_player;
    
    /// <summary>カードのプレハブ</summary>
    public static GameObject Prefab
    {
        get
        {
            // Loaded on first access; after Dispose, the next access loads it again.
            if (m_prefab == null)
            {
                m_prefab = Resources.Load("_Scout/ListItem_ScoutGetCardEleven") as GameObject;
            }
            return m_prefab;
        }
    }

    /// <summary>
    /// プレハブ参照の解放.
    /// </summary>
    public static void Dispose ()
    {
        // This only drops the shared reference and does not touch instances already created.
        m_prefab = null;
    }

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="player">表示する選手情報</param>
    public void Init (OwnPlayerCard player)
    {
        InitInternalSprite ();
        InitInternalButton ();
        m_player = player;

        // プロフ表示
        gameObject.GetComponent<View_PlayerInfo>().InitDisp(player);
        
        // 特殊能力アリ表示
        if (Sprites.ContainsKey ("Condition"))
        {
            Sprites ["Condition"].enabled = player.IsEnableSpecialEffect;
        }
        
        // 特殊能力アリ詳細ボタン
        if(Buttons.ContainsKey("ConditionButton"))
        {
            Buttons["ConditionButton"].gameObject.SetActive(player.IsEnableSpecialEffect);
        }
        
        // カードブック表示
        CardSmall.CreateForDetailButton(player, delegate(CardSmall card) {
            if(IsDestroyed)
            {
                UnityEngine.Object.Destroy(card.gameObject);
                return;
            }
			
			// The card starts active only if the anchor is active when the image arrives.
			card.gameObject.SetActive( CardAnchor.activeInHierarchy );
			MCUIManager.AddChild(CardAnchor , card.gameObject );
        });
    }
    
    /// <summary>
    /// 能力詳細ボタン押下時の処理
    /// </summary>
    private void DidTapCondition()
    {
        // Does nothing before Init has run or when the player has no special effect.
        if (m_player != null && m_player.IsEnableSpecialEffect)
        {
            View_DialogSpecialEffectDetail.OpenWebView(m_player.SpecialEffect, null);
        }
    }
}
