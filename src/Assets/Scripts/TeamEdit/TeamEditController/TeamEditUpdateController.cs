/*
 * Validates and saves the edited order, reporting the outcome through a Result callback. Run
 * reports Success at once when nothing changed. Otherwise it rejects an over-cost team, then a
 * team with duplicate players, and only then sends the update request. After the server succeeds,
 * an optional achievement dialog appears, followed by the team color prompt. Error dialogs close
 * the dock before reporting Error, and subclasses can override the error and color dialogs.
 */
using System;
using PELDETRO.Net;
using PELDETRO;
using System.Text;
using System.Linq;


public class TeamEditUpdateController
{
    /// <summary>
    /// 画面側へのコールバック結果.
    /// </summary>
    public enum Result
    {
        // 成功したので続けて良い.
        Success,

        // 失敗したので続けられない.
        Error,

        // 続ける際にチームカラー編集画面に飛ぶ必要がある。
        GoToTeamColor,

        // 結果なし.
        None,
    }

    public void Run( TeamEditData commonData, System.Action<Result> didEnd )
    {
        CardList cardList = YTSApp.SharedInstance.MyUser.CardList;
        TeamSet team = commonData.TeamSet;

        // 変更がある場合のみ実施
        if ( !cardList.IsChanged ) {
            didEnd( Result.Success );
            return;
        }

        // Cost is checked first, so a team that breaks both rules shows only the cost error.
        if ( !team.IsValidCost() ) {
            // コストが違反していたらダメ。
            DispErrorDialog( Localization.instance["TEAMEDIT_UPDATE_ERROR_1_Title"], Localization.instance["TEAMEDIT_UPDATE_ERROR_1_Msg"], didEnd );
        }
        else if ( !team.IsValidRegular() ) {
            // 同じ人が居たらダメ。
            DispSamePlayerNameErrorDialog( team, didEnd );
        }
        else {
            // 送信
            var req = NetCommand.REQ_API_UPDATE_ORDER.ToRequest() as ReqApiUpdateOrder;
            // The whole card list is sent together with the current set source type.
            req.SetParam( commonData.NowSetSourceType, cardList.List );
            req.ConnectToServer( res => {

                if ( res.IsError ) {
                    // A failed request reports Error directly, without showing a dialog from this
                    // class.
                    didEnd( Result.Error );
                }
                else {
                    // "秘書の願いごと"を達成していればダイアログ表示
                    Dialog_SecretaryWishAchievement.DispIfNecessary(() => {
                        DidRun( commonData, didEnd );
                    });
                }
            });
        }
    }

    /// <summary>
    /// チームカラーの有無確認へ.
    /// </summary>
    /// <param name="commonData">共通データ.</param>
    private void DidRun( TeamEditData commonData, System.Action<Result> didEnd )
    {
        // 変更を加えているならチームカラー編集画面へ誘導する
        if ( commonData.TeamColor.IsChange ) {
            // A changed team color leads to the Yes/No prompt; otherwise the save simply counts as
            // Success.
            DispColorDialog( didEnd );
        }
        else {
            didEnd( Result.Success );
        }
    }


    /// <summary>
    /// エラーとして、不正なオーダーに修正して貰うように促します.
    /// </summary>
    protected virtual void DispErrorDialog( string title, string message, System.Action<Result> didEnd )
    {
        DispErrorDialogEx( title, message, didEnd );
    }

    /// <summary>
    /// エラーとして、不正なオーダーに修正して貰うように促します.
    /// </summary>
    static void DispErrorDialogEx( string title, string message, System.Action<Result> didEnd )
    {
        var go = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "_Common/Dialog_ManagerClose" ) ) as UnityEngine.GameObject;
        go.GetComponent<View_ManagerClose>().Init( title, message, () => {

            // On close, the dock is shut immediately, Error is reported, and then the dialog is
            // destroyed.
            Dock.SharedInstance.OpenCloseImmediate( false );
            didEnd( Result.Error );
            UnityEngine.GameObject.Destroy( go );
        });
    }

    /// <summary>
    /// 同じ名前が居たらエラーを出す.
    /// </summary>
    static void DispSamePlayerNameErrorDialog( TeamSet teamSet, System.Action<Result> didEnd )
    {
        // Duplicates share a PersonalID; each person appears once under their first FullName.
        var dupAll = TeamSet.GetSamePersonalIDPlayerList( teamSet.MemberList );
        StringBuilder sb = new StringBuilder( Localization.instance["TEAMEDIT_UPDATE_ERROR_2_Title"] );

        // 重複した名前は三つまで表示する.
        var dupNames = dupAll.GroupBy( i => i.PersonalID ).Select( i => i.First().FullName );
        int loopCount = 0;
        foreach ( string dupName in dupNames ) {
            sb.Append( "\n" );
            sb.Append( dupName );

            // At most three names are listed; with five duplicated people, the title is followed
            // by three lines.
            if ( ++loopCount >= 3 ) {
                break;
            }
        }

        DispErrorDialogEx( sb.ToString(), Localization.instance["TEAMEDIT_UPDATE_ERROR_2_Msg"], didEnd );
    }

    /// <summary>
    /// チームカラー編集画面へ遷移するか確認します.
    /// </summary>
    protected virtual void DispColorDialog( System.Action<Result> didEnd )
    {
        var go = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "_TeamEdit/_TeamColor/Dialog_Invoke_TeamColor", typeof( UnityEngine.GameObject ) ) ) as UnityEngine.GameObject;
        var dialog = go.GetComponent<View_DialogYesNoClose>();
        dialog.Init( Localization.instance["TEAMEDIT_CHANGE_TEAMCOLOR"] );
        // Yes leads to GoToTeamColor, No counts as Success and close counts as Error; each choice
        // disposes the dialog first.
        dialog.DidTapYesEvent += () => {

            dialog.Dispose();
            didEnd( Result.GoToTeamColor );
        };
        dialog.DidTapNoEvent += () => {

            dialog.Dispose();
            didEnd( Result.Success );
        };
        dialog.DidTapCloseEvent += () => {

            dialog.Dispose();
            didEnd( Result.Error );
        };
    }

    /// <summary>
    /// 不正なオーダーが存在している状態であれば即時にエラーフローを起こす.
    /// </summary>
    public static void CheckSamePlayerNameError( TeamSet team )
    {
        if ( !team.IsValidRegular() ) {
            // An empty callback is passed, so only the dialog is shown and its Error result is
            // discarded.
            DispSamePlayerNameErrorDialog( team, ( a ) => { } );
        }
    }

}
