/*
 * Quantity dialog for trading for a supervisor item. Open loads the prefab into a static cache and
 * fills the name and icon. It also shows how many of the item's first gain item the user owns and
 * how many can still be traded. The count is chosen through a string picker that writes both the
 * PGM_BuyNum label and m_buyNum. Exchange passes m_buyNum to the callback and leaves the dialog
 * open; Back destroys it without calling back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PELDETRO;

public class View_DialogSupervisorSelectorQuantity : MCView {
    static GameObject s_myPrefab = null;
    private Action<int> m_didTapExchange;
    private int m_buyNum = 1; //初期購入数を1にしておく
    private MedalShopItem m_itemInfo;       //アイテム情報

    private const int DIALOG_ENUM_MAX = 20;

    public static View_DialogSupervisorSelectorQuantity Open(MedalShopItem item, System.Action<int> didClose){
        if (s_myPrefab == null) {
            s_myPrefab = Resources.Load("_Shop/Dialog_SupervisorSelectorQuantity") as GameObject;
        }
        var newDialog = (Instantiate (s_myPrefab) as GameObject)
            .GetComponent<View_DialogSupervisorSelectorQuantity> ();
        newDialog.InitInternal(item, didClose);
        return newDialog;
    }
    private void InitInternal (MedalShopItem item, System.Action<int> didClose)
    {
        InitInternalSprite ();
        InitInternalLabel ();
        InitInternalButton ();

        m_didTapExchange = didClose;
        m_itemInfo = item;
        YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall(atlas => {
            if(IsDestroyed) {
                return;
            }
            if(atlas != null) {
                Sprites["ItemIcon"].atlas = atlas;
                Sprites["ItemIcon"].spriteName = m_itemInfo.SupervisorSpriteName;
            }
        });
        
        Labels["PGM_ItemName"].text = m_itemInfo.Name;

        Item mainItem = m_itemInfo.GainItemList [0];
        //対応する VALUE1のIDでアイテムを Set 所持数を調べる
        Item haveItem = Array.Find(
            YTSApp.SharedInstance.MyUser.ItemList.List,
            i => i.ID == mainItem.ID);
        // Ownership is looked up by the ID of the first gain item, and when none is owned the
        // count shows 0.
        int haveItemCount = haveItem != null ? haveItem.Count : 0;
        Labels["PGM_Count"].text = string.Format(Localization.instance["SHOP_SUPERVISOR_HAVE_COUNT"], haveItemCount);

        // Maxima of 10000 or more display as 99999, formatted with group separators.
        int maxItem = m_itemInfo.CanBuyMaxNum() >= 10000 ? 99999 : m_itemInfo.CanBuyMaxNum();
        Labels["PGM_GetCountLeft"].text = string.Format(Localization.instance["SHOP_SUPERVISOR_CAN_TRADE_VALUE"],
                                                        maxItem.ToString ("#,0"));

        // When at most one can be bought, the count button stops taking taps.
        if (m_itemInfo.CanBuyMaxNum () <= 1) {
            Buttons ["ChangeNumButton"].collider.enabled = false;
        }
    }

    protected override void OnDestroy ()
    {
        s_myPrefab = null;
        m_didTapExchange = null;
        base.OnDestroy ();
    }

    /// <summary>
    /// The dialog is not destroyed here.
    /// </summary>
    private void DidTapExchange() {
        m_didTapExchange(m_buyNum);
    }
    private void DidTapBack() {
        GameObject.Destroy(this.gameObject);
    }

    private void DidTapChangeNum() {
        int maxNum = m_itemInfo.CanBuyMaxNum();
        if (maxNum == 0) {
            return;
        }
        
        // Up to 20, the picker lists 1 to max. Above 20 it lists 1 to 20 plus the max as a 21st
        // entry, so max 35 gives "1".."20","35". Max 5 gives "1".."4" from the loop and "5" as the
        // last entry.
        int dispNumMax = maxNum > DIALOG_ENUM_MAX ? DIALOG_ENUM_MAX+1 : maxNum;
        string[] numList = new string[dispNumMax];
        for (int i = 0; i < dispNumMax-1; ++i) {
            numList[i] = (i+1).ToString();
        }
        numList[dispNumMax-1] = maxNum.ToString();
        
        // The current count is read back from the label and matched as a string; with no match the
        // picker opens at the first entry.
        m_buyNum = Convert.ToInt32 (Labels ["PGM_BuyNum"].text);
        int defaultNum = Array.FindIndex (numList, i => i == m_buyNum.ToString ());
        defaultNum = defaultNum < 0 ? 0 : defaultNum;
        
        View_DialogStringSelector.Open(numList,
                                       Localization.instance["SHOP_SELECT_DIALOG_TITLE_1"],
                                       index => {
                                           // A negative index means the picker was dismissed, so
                                           // the count stays.
                                           if (index < 0) {
                                               return;
                                           }
                                           
                                           Labels ["PGM_BuyNum"].text = numList [index];
                                           m_buyNum = Convert.ToInt32 (numList [index]);
                                       }, defaultNum );
    }
}
