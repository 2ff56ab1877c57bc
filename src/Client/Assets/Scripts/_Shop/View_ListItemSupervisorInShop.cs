/*
 * One row of the supervisor picker. It shows the team short name taken from the first gain item's
 * Value1, plus the supervisor icon, and masks the row when the item cannot be bought. A tap is
 * passed on one frame later with the row's GameObject, which the picker uses to center on it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using PELDETRO;

public class View_ListItemSupervisorInShop : MCView {
    public GameObject MaskObject;
    public UILabel HavePossessionLabel;
    public UILabel TradePossessionLabel;

    private Action<GameObject> m_didTap;
    private MedalShopItem m_shopItemData; //リストにいれるため還元アイテム情報をここに入れる
    private bool m_bCantBuy; //購入できるかどうか

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }
    
    public void Init(MedalShopItem item, TeamID teamID, Action<GameObject> didTap = null) {
        m_didTap = didTap;
        m_shopItemData = item; //このスクリプトで扱うmedalShopItemData
        InitInternalLabel();
        InitInternalSprite();
        
        Labels["PGM_TeamName"].text = ((TeamID)item.GainItemList [0].Value1).GetShortName();
        YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall(atlas => {
            if(IsDestroyed) {
                return;
            }
            if(atlas != null) {
                Sprites["ItemIcon"].atlas = atlas;
                Sprites["ItemIcon"].spriteName = item.SupervisorSpriteName;
            }
        });
        
        // The holding-limit check comes first, so its label wins over the trade-restriction label
        // when both apply.
        if (m_shopItemData.CanHaveMaxNum () == 0) { //上限に達している
            HavePossessionLabel.gameObject.SetActive(true);
            MaskObject.SetActive(true);
        }else if( !m_shopItemData.IsCanBuy ) { //制約で購入不可能
            TradePossessionLabel.gameObject.SetActive(true);
            MaskObject.SetActive(true);
        }
    }
    private void DidTap() {
        StartCoroutine(DidTapFunc());
    }
    
    /// <summary>
    /// The one-frame wait delays the callback past the current tap handling.
    /// </summary>
    private IEnumerator DidTapFunc() {
        yield return null;
        
        if(m_didTap != null) {
            m_didTap(gameObject);
        }
    }
}
