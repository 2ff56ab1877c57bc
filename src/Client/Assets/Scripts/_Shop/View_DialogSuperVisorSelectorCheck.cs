/*
 * Confirmation dialog for exchanging medals for a supervisor item. Open loads the prefab once into
 * a static cache and instantiates it. It fills the unit price, count, total, and the medal balance
 * before and after. Exchange hands the item and count to the callback and closes; Back closes with
 * no callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PELDETRO;

public class View_DialogSuperVisorSelectorCheck : MCView {
    private static GameObject s_myPrefab = null;
    private Action<MedalShopItem, int> m_didTapExchange;
    private MedalShopItem m_item;
    private int m_count;
   
    public static View_DialogSuperVisorSelectorCheck Open(MedalShopItem item, int count, System.Action<MedalShopItem, int> didTapExchange){
        if (s_myPrefab == null) {
            s_myPrefab = Resources.Load("_Shop/Dialog_SupervisorSelectorCheck") as GameObject;
        }
        var newDialog = (Instantiate (s_myPrefab) as GameObject).GetComponent<View_DialogSuperVisorSelectorCheck>();
        newDialog.InitInternal(item, count, didTapExchange);
        return newDialog;
    }
    private void InitInternal(MedalShopItem item, int count, System.Action<MedalShopItem, int> didTapExchange){
        InitInternalLabel();
        InitInternalSprite ();
        
        m_didTapExchange = didTapExchange;
        m_item = item;
        m_count = count;
        Labels ["PGM_ItemName"].text = m_item.Name;
        // The atlas callback may arrive after the dialog is gone, so it checks IsDestroyed before
        // touching sprites.
        YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall(atlas => {
            if(IsDestroyed) {
                return;
            }
            if(atlas != null) {
                Sprites["ItemIcon"].atlas = atlas;
                Sprites["ItemIcon"].spriteName = m_item.SupervisorSpriteName;
            }
        });
        
        Labels ["PGM_Price"].text = string.Format(Localization.instance["SHOP_MEDALPRICE_SUFFIX"],
                m_item.Price);
        Labels ["PGM_Count"].text = string.Format(Localization.instance["SHOP_SUPERVISOR_TRADE_VALUE"],
                count);
        Labels["PGM_TotalPrice"].text = string.Format(Localization.instance["SHOP_MEDALPRICE_SUFFIX"],
                m_item.Price * m_count);
        
        MyUserInfo user = YTSApp.SharedInstance.MyUser;
        // The medal balance is the count of the item whose use type is GainMedal.
        Item medalItem = Array.Find (
            user.ItemList.List, 
            i => i.UseType == ItemUseType.GainMedal);
        
        Labels ["PGM_Before"].text = medalItem.Count.ToString ();
        // The balance after is the current count minus price times count: 100 medals, price 30 and
        // count 2 give 40.
        Labels ["PGM_After"].text = (medalItem.Count - m_item.Price * m_count).ToString ();
    }
    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }
    
    private void DidTapExchange() {
        m_didTapExchange(m_item, m_count);
        
        GameObject.Destroy(this.gameObject);
    }
    private void DidTapBack() {
        GameObject.Destroy(this.gameObject);
    }
}
