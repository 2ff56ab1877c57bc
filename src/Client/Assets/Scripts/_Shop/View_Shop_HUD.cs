/*
 * Shop header showing YC, the medal count and a help message that depends on shop mode. Init
 * subscribes to three static change events and calls each handler once with current data, so the
 * labels fill immediately. OnDestroy removes the same handlers so the static events keep no
 * reference to a destroyed view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PELDETRO;
using PELDETRO.Net;
public class View_Shop_HUD : MCView {
    private ShopData m_commonData;

    protected override void OnDestroy ()
    {
        ItemList .DidChangeEvent -= DidChangeItemList;
        RocPlayerSync .DidChangeEvent -= DidChangePlayerSync;

        ShopData.DidChageMode -= DidChangeShopMode;
        base.OnDestroy ();
    }

    public void Init()
    {
        InitInternalLabel ();
        ShopData.DidChageMode += DidChangeShopMode;
        // Shows the YC-mode text until a mode change arrives.
        DidChangeShopMode (ShopData.Mode.YCShop);

        RocPlayerSync .DidChangeEvent += DidChangePlayerSync;
        DidChangePlayerSync (YTSApp.SharedInstance.MyUser.Info.Static);

        ItemList .DidChangeEvent += DidChangeItemList;
        DidChangeItemList (YTSApp.SharedInstance.MyUser.ItemList);
    }

    private void DidChangePlayerSync(RocPlayerSync ro) {
        Labels ["PGM_YC"].text = ro .Yc.ToString ("#,0");
    }
    
    private void DidChangeItemList(ItemList itemList) {
        //メダル所持数
        Item medalItem = Array.Find (itemList.List, i => i.UseType == ItemUseType.GainMedal);
        // Counts use group separators, e.g. 12345 shows as 12,345, and a missing medal item shows
        // "0".
        Labels["PGM_Medal"].text = medalItem != null ? medalItem.Count.ToString ("#,0") : "0";
    }

    public void DidChangeShopMode( ShopData.Mode mode )
    {
        if (mode == ShopData.Mode.YCShop) {
            Labels["PGM_HelpMessage"].text = Localization .instance ["SHOP_HELPMESSAGE_YC"];
        } else {
            Labels ["PGM_HelpMessage"].text = Localization .instance ["SHOP_HELPMESSAGE_MEDAL"];
        }
    }

    private void DidTapBuyYC() 
    {
        // Buttons stay disabled while the purchase dialog is open, and either callback re-enables
        // them unless this view is already destroyed.
        IsEnableButton = false;
        Dialog_Purchase.Open ( () => {
            if (IsDestroyed) {
                return;
            }
            IsEnableButton = true;
        }, () => {
            if (IsDestroyed) {
                return;
            }
            IsEnableButton = true;
        });
    }
}
