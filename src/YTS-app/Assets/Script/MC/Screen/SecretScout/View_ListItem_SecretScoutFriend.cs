/*
 * Friend list item with a checkbox; both Init variants share InitCommon and differ only in which
 * count fills PGM_SendSecretScoutNum.
 */
using UnityEngine;
using System;

using PELDETRO;

public class View_ListItem_SecretScoutFriend : MCView {
    public UICheckbox CheckBox;

    public PELDETRO.FriendUserInfo FriendUser {
        get;
        private set;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void Init(PELDETRO.FriendUserInfo user, Action<PELDETRO.FriendUserInfo, bool> didCheckChange) {
        InitCommon(user, didCheckChange);
        Labels["PGM_SendSecretScoutNum"].text = FriendUser.SecretScoutCount.ToString();
    }

    /// <summary>
    /// Starts unchecked and reports every toggle with this item's user; also adds
    /// View_ListItem_FriendInfo to fill the shared friend fields.
    /// </summary>
    void InitCommon(PELDETRO.FriendUserInfo user, Action<PELDETRO.FriendUserInfo, bool> didCheckChange) {
        FriendUser = user;
        CheckBox.isChecked = false;
        CheckBox.onStateChange = (bool bChecked) => {
            didCheckChange(FriendUser, bChecked);
        };
        gameObject.AddComponent<View_ListItem_FriendInfo>().Init(user);
        InitInternalLabel();
    }

    public void InitFromBurstChallenge(PELDETRO.FriendUserInfo user, Action<PELDETRO.FriendUserInfo, bool> didCheckChange) {
        InitCommon(user, didCheckChange);
        Labels["PGM_SendSecretScoutNum"].text = FriendUser.SpecialTicketCount.ToString();
    }
}
