/*
 * Shows one switch per push notification type and saves the choice as a reception bit set in which
 * a set bit means that type is turned off. Init copies the user's saved bit set into settingOrigin
 * and the working copy settingEdited, and a coroutine builds the list and measures the scroll
 * range for the arrows. Switch taps rewrite one bit; while the copy differs from the saved value
 * the decide button is enabled and the dock asks before leaving. Decide sends the copy to the
 * server; NotificationSettingHelper supplies the bits and localized texts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


using PELDETRO;
using PELDETRO.Net;


namespace PELDETRO.Config.Notification
{
    public class View_Config_PushNotification : MCView
    {
		public UIList  List;
		public GameObject ListItem;
		public GameObject ListArrowUpper;
		public GameObject ListArrowLower;

        private bool isInit = false;
        private bool isScroll = false;
        private UIDraggablePanel drag;
        private float minPosY;
        private float maxPosY;

        /// <summary>
        /// Inverted against the switch: on writes 0 and off writes 1 into the type's bit.
        /// </summary>
        private const int NOTIFICATION_ON  = 0;
        private const int NOTIFICATION_OFF = 1;

        private int settingOrigin = 0;
        private int settingEdited = 0;

        /// <summary>
        /// Starts with no dock check and both arrows hidden.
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

            // Each arrow changes only 5 units past its end of the scroll range, e.g. hidden at
            // minPosY + 4 and shown at minPosY + 5.
            bool isActiveArrowUpper = ((this.minPosY + 5 <= newPos) ? true : false);
            this.SetActiveArrowUpper(isActiveArrowUpper);

            bool isActiveArrowLower = ((this.maxPosY - 5 >= newPos) ? true : false);
            this.SetActiveArrowLower(isActiveArrowLower);
        }

        public void Init()
        {
            this.InitInternalButton();

            // The saved bit set is read from the user info; a difference from it marks unsaved
            // changes.
            this.settingOrigin = UserNotificationFlg;
            this.settingEdited = this.settingOrigin;

            this.StartCoroutine(this.InitDisp());
        }

        IEnumerator InitDisp()
        {
            this.List.ClearItems(true);

            foreach (NotificationSettingType type in Enum.GetValues(typeof(NotificationSettingType)))
            {
                var itemObj = this.List.CreateItem(this.ListItem);

                var item = itemObj.gameObject.GetComponent<View_ListItem_PushNotice>();
                // A switch starts on when the type's bit is clear.
                item.Init(type, !type.IsOff());
                item.DidTapSwitchDelegate = this.DidTapSwitch;
            }
            this.List.Reposition(true);
            this.SetEnableDecideButton(false);

            // Waits one frame after the list is built before measuring the draggable panel.
            yield return null;

            this.drag = NGUITools.FindInParents<UIDraggablePanel>(List.gameObject);
            if (this.drag == null)
            {
                yield break;
            }
            // With no draggable panel or no vertical scrolling, isInit stays false and the arrows
            // stay hidden.
            this.isScroll = this.drag.shouldMoveVertically;
            if (!this.isScroll)
            {
                yield break;
            }
            float listHeight = this.drag.panel.clipRange.w;
            float scrollHeight = this.drag.bounds.size.y;
            this.minPosY = this.drag.gameObject.transform.localPosition.y;
            // Example: content 900 high in a 300-high clip range starting at 20 gives maxPosY 620.
            this.maxPosY = (scrollHeight - listHeight) + this.minPosY;
            this.isInit = true;
        }

        void SetEnableDecideButton(bool bEnable)
        {
            this.Buttons["Button_Decide"].SetEnable(bEnable);
        }

        void SetEnableCheckTrasitionOtherSceneEvent(bool bEnable)
        {
            if (bEnable)
            {
                // Set only while edits are unsaved, so dock navigation prompts first; null lets it
                // leave without a prompt.
                Dock.SharedInstance.IsValidGoToDelegate = this.CheckValidGoToOtherScene;
            }
            else
            {
                Dock.SharedInstance.IsValidGoToDelegate = null;
            }
        }

        void CheckValidGoToOtherScene(Action<bool> callback)
        {
            var dlg = CommonDialogFactory.CreateSystemWithYesNo();
            // Yes allows leaving and No stays; both close the prompt before answering the
            // callback.
            dlg.Init(Localization.instance["CONFIG_NOTIFICATION_CONFIRM"]);
            dlg.DidTapYesEvent += ()=>
            {
                GameObject.Destroy(dlg.gameObject);
                callback(true);
            };

            dlg.DidTapNoEvent += ()=>
            {
                GameObject.Destroy(dlg.gameObject);
                callback(false);
            };
        }

        void DidTapSwitch(View_ListItem_PushNotice item)
        {
            int mask = item.Type.ToMaskVal();
            // Example: settingEdited 0 and ActionPoint switched off give mask 1 and val 1, so
            // settingEdited becomes 1; switching it on again clears the bit and, if 0 was saved,
            // disables decide.
            int val  =  (item.IsOn ? NOTIFICATION_ON : NOTIFICATION_OFF) * mask;
            int clearMask = this.settingEdited & mask;

            this.settingEdited = (this.settingEdited & ( ~clearMask )) | val;

            bool isEnabled = (this.settingEdited != this.settingOrigin);
            this.SetEnableDecideButton(isEnabled);
            this.SetEnableCheckTrasitionOtherSceneEvent(isEnabled);
        }

        void DidTapDecide()
        {
            var req = NetCommand.REQ_API_PUSH_NOTIFICATION_CONTROL.ToRequest() as ReqApiPushNotificationControl;
            req.reception_bit_flg = this.settingEdited;
            // On an error or after the view is destroyed nothing changes; on success settingOrigin
            // is re-read from the user info.
            req.ConnectToServer((NetResponse res) =>
            {
                if (this.IsDestroyed || res.IsError)
                {
                    return;
                }
                this.settingOrigin = UserNotificationFlg;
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
                dlg.DidTapYesEvent += ()=>
                {
                    Destroy(dlg.gameObject);
                    Destroy(this.gameObject);
                };

                dlg.DidTapNoEvent += ()=>
                {
                    Destroy(dlg.gameObject);
                };
                dlg.Init(Localization.instance["CONFIG_NOTIFICATION_CONFIRM"]);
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


        int UserNotificationFlg
        {
            get
            {
                // Read each time from the user's static info.
                return YTSApp.SharedInstance.MyUser.Info.Static.PushNotificationReceptionBitFlg;
            }
        }
    }

    public static class NotificationSettingHelper
    {
        public static string ToTitle(this NotificationSettingType type)
        {
            // Keys are built from the enum value, e.g. value 0 gives CONFIG_NOTIFICATION_TITLE_0.
            string key = string.Format("CONFIG_NOTIFICATION_TITLE_{0}", (int)type);
            return Localization.instance[key];
        }

        public static string ToDescription(this NotificationSettingType type)
        {
            string key = string.Format("CONFIG_NOTIFICATION_DESCRIPTION_{0}", (int)type);
            return Localization.instance[key];
        }

        /// <summary>
        /// Types not listed map to 0, which DidTapSwitch leaves unchanged and IsOff reports as off.
        /// </summary>
        public static int ToMaskVal(this NotificationSettingType type)
        {
            switch (type)
            {
                case NotificationSettingType.ActionPoint:
                    return 1;
                case NotificationSettingType.GamePoint:
                    return 2;
                case NotificationSettingType.OwnerVsPoint:
                    return 4;
                case NotificationSettingType.ReliefRequest:
                    return 8;
                case NotificationSettingType.FoundSupportItem:
                    return 16;
                case NotificationSettingType.OpenPennant:
                    return 32;
                case NotificationSettingType.UpdateSchedule:
                    return 64;
                default:
                    return 0;
            }
        }

        public static bool IsOff(this NotificationSettingType type)
        {
            int userFlg = YTSApp.SharedInstance.MyUser.Info.Static.PushNotificationReceptionBitFlg;
            int mask = ToMaskVal(type);

            // True when the type's bit is set, which means reception of that type is off.
            return (userFlg & mask) == mask;
        }
    }
}
