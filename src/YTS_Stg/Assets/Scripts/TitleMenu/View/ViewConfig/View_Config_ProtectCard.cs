/*
 * Shows one switch per card rarity for choosing which rarities are protected, holding the choice
 * as a bit set with one bit per rarity. Init takes the saved flags from the network cache as
 * settingOrigin plus a working copy settingEdited, then a coroutine builds the list and measures
 * its scroll range for the arrows. Each switch tap rewrites that rarity's bit; while the copy
 * differs from the saved flags the decide button is enabled and the dock asks before leaving.
 * Decide sends the copy to the server, and close asks before discarding unsaved changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;


namespace PELDETRO.Config.ProtectCard
{
    public class View_Config_ProtectCard : MCView
    {
        public UIList List;
        public GameObject ListItem;
        public GameObject ListItemNotice;
        public GameObject ListArrowUpper;
        public GameObject ListArrowLower;

        private bool isInit = false;
        private bool isScroll = false;
        private UIDraggablePanel drag;
        private float minPosY;
        private float maxPosY;

        private const int PROTECT_ON = 1;
        private const int PROTECT_OFF = 0;

        private int settingOrigin = 0;
        private int settingEdited = 0;

        /// <summary>
        /// Clears any leftover dock check and hides both arrows until scrolling has been measured.
        /// </summary>
        void Awake()
        {
            if (Dock.SharedInstance != null)
            {
                this.SetEnableCheckTrasitionOtherSceneEvent(false);
            }
            this.SetActiveArrowUpper(false);
            this.SetActiveArrowLower(false);
        }

        protected override void OnDestroy()
        {
            // Removes the dock check so it does not point at a destroyed view.
            if (Dock.SharedInstance != null)
            {
                this.SetEnableCheckTrasitionOtherSceneEvent(false);
            }
            base.OnDestroy();
        }

        void Update()
        {
            if (!this.isInit || !this.isScroll)
            {
                return;
            }

            float newPos = this.drag.gameObject.transform.localPosition.y;

            // Both arrows use a 5-unit margin; e.g. with minPosY 0 and maxPosY 600, position 3
            // shows only the lower arrow and 598 only the upper one.
            bool isActiveArrowUpper = ((this.minPosY + 5 <= newPos) ? true : false);
            this.SetActiveArrowUpper(isActiveArrowUpper);

            bool isActiveArrowLower = ((this.maxPosY - 5 >= newPos) ? true : false);
            this.SetActiveArrowLower(isActiveArrowLower);
        }

        public void Init()
        {
            this.InitInternalButton();

            // settingOrigin is the last saved value; comparing against it tells whether there are
            // unsaved changes.
            this.settingOrigin = ProtectSettingHelper.UserCardProtectFlg;
            this.settingEdited = this.settingOrigin;

            this.StartCoroutine(this.InitDisp());
        }

        IEnumerator InitDisp()
        {
            this.List.ClearItems(true);

            var rarityList = Enum.GetValues(typeof(CardRarityRaw));
            // Reversed so the highest rarity value is listed first; the notice item goes after all
            // rarities.
            Array.Reverse(rarityList);
            foreach (CardRarityRaw rarity in rarityList)
            {
                var itemObj = this.List.CreateItem(this.ListItem);

                var item = itemObj.gameObject.GetComponent<View_ListItem_ProtectCard>();
                item.Init(rarity, ProtectSettingHelper.IsOn(rarity));
                item.DidTapSwitchDelegate = this.DidTapSwitch;
            }

            this.List.CreateItem(this.ListItemNotice);

            this.List.Reposition(true);
            this.SetEnableDecideButton(false);

            // Waits one frame after building and repositioning before reading the draggable
            // panel's bounds.
            yield return null;

            this.drag = NGUITools.FindInParents<UIDraggablePanel>(List.gameObject);
            if (this.drag == null)
            {
                yield break;
            }
            // Without a draggable panel or vertical scrolling, isInit stays false and Update never
            // shows arrows.
            this.isScroll = this.drag.shouldMoveVertically;
            if (!this.isScroll)
            {
                yield break;
            }
            float listHeight = this.drag.panel.clipRange.w;
            float scrollHeight = this.drag.bounds.size.y;
            this.minPosY = this.drag.gameObject.transform.localPosition.y;
            // The start position plus the content overflow; e.g. content 1000 high in a 400-high
            // clip range starting at 0 gives 600.
            this.maxPosY = (scrollHeight - listHeight) + this.minPosY;
            this.isInit = true;
        }

        void SetEnableDecideButton(bool bEnable)
        {
            this.Buttons["Button_Decide"].SetEnable(bEnable);
        }

        void SetEnableCheckTrasitionOtherSceneEvent(bool bEnable)
        {
            // Registered only while edits are unsaved, so leaving through the dock prompts first;
            // null lets it leave without a prompt.
            if (bEnable)
            {
                Dock.SharedInstance.IsValidGoToDelegate = this.CheckValidGoToOtherScene;
            }
            else
            {
                Dock.SharedInstance.IsValidGoToDelegate = null;
            }
        }

        void CheckValidGoToOtherScene(Action<bool> callback)
        {
            // Yes allows the move and No cancels it; both close the prompt before answering the
            // callback.
            var dlg = CommonDialogFactory.CreateSystemWithYesNo();
            dlg.Init(Localization.instance["CONFIG_PROTECT_CARD_CONFIRM"]);
            dlg.DidTapYesEvent += () =>
            {
                GameObject.Destroy(dlg.gameObject);
                callback(true);
            };

            dlg.DidTapNoEvent += () =>
            {
                GameObject.Destroy(dlg.gameObject);
                callback(false);
            };
        }

        void DidTapSwitch(View_ListItem_ProtectCard item)
        {
            int mask = ProtectSettingHelper.ToMaskVal(item.RarityRaw);
            // Example: settingEdited 0b0101 and rarity value 2 give mask 4; switching it off makes
            // val 0 and clearMask 4, so the result is 0b0001. Switching it back gives 0b0101
            // again, and if that equals settingOrigin, decide is disabled.
            int val = (item.IsOn ? PROTECT_ON : PROTECT_OFF) * mask;
            int clearMask = this.settingEdited & mask;

            this.settingEdited = (this.settingEdited & (~clearMask)) | val;

            bool isEnabled = (this.settingEdited != this.settingOrigin);
            this.SetEnableDecideButton(isEnabled);
            this.SetEnableCheckTrasitionOtherSceneEvent(isEnabled);
        }

        void DidTapDecide()
        {
            var req = NetCommand.REQ_API_UPDATE_CARD_PROTECT_FLG.ToRequest() as ReqApiUpdateCardProtectFlg;
            req.card_protect_flg = this.settingEdited;
            // A destroyed view or error response changes nothing, so decide stays enabled for
            // another try; on success the saved value is re-read from the cache.
            req.ConnectToServer((NetResponse res) =>
            {
                if (this.IsDestroyed || res.IsError)
                {
                    return;
                }
                this.settingOrigin = ProtectSettingHelper.UserCardProtectFlg;
                this.SetEnableDecideButton(false);
                this.SetEnableCheckTrasitionOtherSceneEvent(false);
            });
        }

        void DidTapClose()
        {
            // With unsaved changes a prompt opens: Yes closes the view and discards them, No only
            // closes the prompt.
            bool isEnabled = (this.settingEdited != this.settingOrigin);
            if (isEnabled)
            {
                var dlg = CommonDialogFactory.CreateSystemWithYesNo();
                dlg.DidTapYesEvent += () =>
                {
                    Destroy(dlg.gameObject);
                    Destroy(this.gameObject);
                };

                dlg.DidTapNoEvent += () =>
                {
                    Destroy(dlg.gameObject);
                };
                dlg.Init(Localization.instance["CONFIG_PROTECT_CARD_CONFIRM"]);
                return;
            }
            Destroy(this.gameObject);
        }

        //=============================================================//
        // ListArrowUpper / Lowerの表示設定
        //=============================================================//
        void SetActiveArrowUpper(bool isActive)
        {
            this.ListArrowUpper.SetActive(isActive);
        }

        void SetActiveArrowLower(bool isActive)
        {
            this.ListArrowLower.SetActive(isActive);
        }
    }

    public static class ProtectSettingHelper
    {
        /// <summary>
        /// Title and description both use the rarity's full name.
        /// </summary>
        public static string ToTitle(this CardRarityRaw rarityRaw)
        {
            return rarityRaw.GetFullName();
        }

        public static string ToDescription(this CardRarityRaw rarityRaw)
        {
            return rarityRaw.GetFullName();
        }

        public static int ToMaskVal(this CardRarityRaw rarityRaw)
        {
            // One bit per rarity value; e.g. value 3 gives 8.
            return 1 << (int)rarityRaw;
        }

        public static bool IsOn(this CardRarityRaw rarityRaw)
        {
            int userFlg = UserCardProtectFlg;
            int mask = ToMaskVal(rarityRaw);

            // Every bit of the mask must be set in the saved flags.
            return (userFlg & mask) == mask;
        }

        public static int UserCardProtectFlg
        {
            get
            {
                var flg = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocCardProtectFlg] as RocCardProtectFlg;
                // With no cached flags every rarity reads as unprotected.
                if (flg == null)
                {
                    return 0;
                }
                return flg.CardProtectFlg;
            }
        }
    }
}
