/*
 * A row in the invite list where the player types another player's search ID and registers that
 * player. Init finds the input, disables the send button and routes it to DidTapSendButton.
 * OnSubmit turns the button on only while the text passes IsEnableInput. DidTapSendButton turns
 * the search ID into a player id and checks four things in a fixed order: the id is known, it is
 * not the player's own, the player is eligible for the campaign, and an invite period is active.
 * Only then does it send the register request. After success it shows a dialog and reloads the
 * invite scene, falling back to my page.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Net;

/// <summary>
/// アイテムリスト項目.
/// </summary>
public class ListItem_InviteMenu2 : MCView
{
    #region inspector

    //検索用User IDのInputFieldを操作するため

    public UIInput m_input;
    #endregion

    #region field

    #endregion

    #region property

    #endregion

    #region LifeCycle

    public ListItem_InviteMenu2 ()
    {
    }

    protected override void OnDestroy ()
    {
        base.OnDestroy ();
    }

    #endregion

    #region Event

    /// <summary>
    /// The send button starts disabled, so DidTapSendButton can only be reached after OnSubmit has
    /// accepted the current text.
    /// </summary>
    public void Init ()
    {
        InitInternalLabel ();
        InitInternalButton ();
        //編集用のオブジェクトを確保
        m_input = transform.Find ( "Buttons/SearchInput" ).GetComponent< UIInput > ();
        Buttons [ "SendButton" ].SetEnable ( false );
        Buttons [ "SendButton" ].target = gameObject;
        // The button finds its handler by this name on this gameObject, so renaming
        // DidTapSendButton would leave the button with no handler.
        Buttons [ "SendButton" ].functionName = "DidTapSendButton";
    }

    public void DidTapSendButton ()
    {
        // 送信前チェック
        int player_id = RocPlayerSync.SearchIDToPlayerID ( ulong.Parse ( m_input.text ) );
        if ( player_id == -1 ){
            CommonDialogFactory.CreateSystemErrorWithClose ().Init ( Localization.instance [ "INVITE_ERROR_REGISTER_DISABLE" ], () => {} );
            return;
        }

        // Stops the player from registering their own search ID.
        if ( player_id == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId ) {
            //自分のUser IDを登録することができません
            CommonDialogFactory.CreateSystemErrorWithClose ().Init ( Localization.instance [ "INVITE_ERROR_REGISTER_ONESELF" ], () => {} );
            return;
        }

        // A player who is not eligible is sent back to my page. The button stays off while that
        // navigation runs and comes back on only if the navigation fails.
        if ( !Screen_Invite.SharedInstance.IsInviteCampaign () ) {
            //あなたはこのキャンペーンの対象ではありません。
            CommonDialogFactory.CreateSystemErrorWithClose ().Init ( Localization.instance [ "INVITE_ERROR_REGISTER_CANNOT" ], () => {

                IsEnableButton = false;
                YTSScreenNavigator.SharedInstance.GoToSceneMypage ( ( bSuccess ) => {
                    if ( !bSuccess ) IsEnableButton = true;

                });
            });
            return;
        }

        // A null invite management record means no invite period is running, and the player is
        // sent to my page in the same way as above.
        if ( YTSParams.GetNowInviteManagement() == null ) {
            CommonDialogFactory.CreateSystemErrorWithClose().Init( Localization.instance[ "INVITE_ERROR_PERIOD" ], () =>
            {

                IsEnableButton = false;
                YTSScreenNavigator.SharedInstance.GoToSceneMypage( ( bSuccess ) =>
                {
                    if( !bSuccess ) IsEnableButton = true;

                });
            });
            return;
        }

        // The button stays off for the whole request, so a second tap cannot send a duplicate
        // registration.
        IsEnableButton = false;

        ReqApiInviteRegister req = NetCommand.REQ_API_INVITE_REGISTER.ToRequest () as ReqApiInviteRegister;
        req.target_player_id = player_id;
        req.ConnectToServer ( ( NetResponse res ) => {

            // The button comes back on as soon as any response arrives. On an error the method
            // returns without showing the success dialog.
            IsEnableButton = true;

            if ( res.IsError ) 
            return;

            CommonDialogFactory.CreateSystemWithClose ().Init ( Localization.instance [ "INVITE_SUCCESS_REGISTER" ], () =>
            {
                //処理が成功する
                IsEnableButton = false;
                // The invite scene is reloaded so the new registration shows. If that fails, the
                // player goes to my page instead, and the button comes back on only if that also
                // fails.
                YTSScreenNavigator.SharedInstance.GoToSceneInvite ( ( bSuccess ) =>
                {
                    if ( ! bSuccess )
                    {
                        //マイページに戻ったとしてもボタンを無効にして、操作ができない状態にしておく
                        YTSScreenNavigator.SharedInstance.GoToSceneMypage ( ( bSuccess2 ) => {
                            if ( ! bSuccess2 ) IsEnableButton = true;
                        });
                    }
                } );
            } );


        } );
    }

    #endregion

    #region Notification

    #endregion

    #region Method
    //正しい入力内容かどうかの判定をする
    private bool IsEnableInput ( string str )
    {
        //入力文字数が10文字以上かどうか
        if ( str.Length < 10 ) return false;
        //入力文字が数字のみかどうか
        ulong value;
        // The input needs at least 10 characters and must parse as a ulong. For example,
        // "0123456789" passes, "12345" fails the length check, "12345abcde" fails the parse, and a
        // digit string larger than ulong's maximum also fails the parse.
        if ( !ulong.TryParse ( str, out value ) ) return false;

        return true;
    }

    #endregion

    #region UnityCallback

    #endregion

    #region NGUI

    //テキストボックスに入力された際のコールバック
    private void OnSubmit ( string str )
    {
        //ボタンの選択状態を変化させる
        bool bEnable = IsEnableInput ( m_input.text );
        // The check reads m_input.text, not the str argument.
        Buttons [ "SendButton" ].SetEnable ( bEnable );
    }

    #endregion
}
