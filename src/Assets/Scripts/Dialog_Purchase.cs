/*
 * Runs the checks that come before a store purchase and then opens the Android product list. Open
 * first asks a dummy-login user whose IsBirthday is zero or less for an age answer and saves it on
 * the server. PreinitiationCheck then stops if payment is restricted, asks the server for monthly
 * purchase figures, and either refuses, warns, or goes on to DispPurchaseDialog. Every path that
 * does not reach the product list ends in _didCancel, some only after the user closes a message.
 * WillConnect and DidConnect raise and drop the shared loading lock around each server step.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity.Net;

public class Dialog_Purchase : MCView
{
    /// <summary>
    /// ダイアログ表示.
    /// </summary>
    /// <param name="_didFinishedPurchase">購入終了時に呼び出される処理.</param>
    /// <param name="_didCancel">キャンセル時に呼び出される処理.</param>
    public static void Open(System.Action _didFinishedPurchase = null, System.Action _didCancel = null)
    {
        // 生年日付が未入力の仮登録ユーザーの場合は年齢確認ダイアログを表示する.
        if (0 >= YTSApp.SharedInstance.MyUser.Info.Static.IsBirthday
            && YTSApp.SharedInstance.LocalData.Login.IsDummy)
        {
            // Only a dummy login with IsBirthday at or below zero sees the age check; every other
            // user goes straight to PreinitiationCheck.
            var dialog = Dialog_AgeCheck.Create();
            dialog.Init(() =>   // キャンセルを選択した.
            {
                if (_didCancel != null) _didCancel();
            }, (bool isChild) =>      // はいを選択した.
            {
                WillConnect();
                var req = NetCommand.REQ_API_UPDATE_BIRTHDAY.ToRequest() as ReqApiUpdateBirthday;
                // Sent as 1 when the user answered as a minor, else 0.
                req.is_under20 = isChild ? 1 : 0;
                req.ConnectToServer((NetResponse res) =>
                {
                    // On failure the flow ends as a cancel and the lock is dropped; on success the
                    // lock stays up while PreinitiationCheck continues.
                    if (res.IsError)
                    {
                        if (_didCancel != null) _didCancel();
                        DidConnect();
                    }
                    else
                    {
                        PreinitiationCheck(_didFinishedPurchase, _didCancel);
                    }
                });
            });
        }
        else
        {
            PreinitiationCheck(_didFinishedPurchase, _didCancel);
        }
    }

    /// <summary>
    /// 初期化前チェック.
    /// </summary>
    /// <param name="_didFinishedPurchase">購入終了時に呼び出される処理.</param>
    /// <param name="_didCancel">キャンセル時に呼び出される処理.</param>
    private static void PreinitiationCheck(System.Action _didFinishedPurchase, System.Action _didCancel)
    {
        // iOSペアレンタルロック設定オフチェック.
        if (!IABEventListener.IsCanPayment)
        {
            // Payment is blocked, so no server call is made; the cancel callback runs once the
            // user closes the message.
            CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["IAB_RESTRICTED"], () =>
            {
                if (_didCancel != null) _didCancel();
            });
            return;
        }

        // サーバー通信.
        WillConnect();
        var req = NetCommand.REQ_API_IOS_PAYMENT_PRIOR_PROCESSING.ToRequest() as ReqApiIosPaymentPriorProcessing;
        // The reply carries the monthly purchase figures under the RocCheckMonthlyPurchase class
        // code; View_ProductScrollList later reads the same class code from the network cache.
        req.ConnectToServer((NetResponse res) =>
        {
            if (res.IsError)
            {
                if (_didCancel != null) _didCancel();
                DidConnect();
                return;
            }

            // 各種制約チェック.
            var result = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocCheckMonthlyPurchase).Value as RocCheckMonthlyPurchase;

            // （新規購入）課金によって月制限金額を超える場合.
            if (result.Scamount >= result.Limit)
            {
                // Reached when the amount already spent equals or exceeds the limit, for example
                // Scamount 5000 with Limit 5000; 4999 would go on.
                DidConnect();
                var message = string.Format(Localization.instance["PURCHASE_AMOUNT_LIMIT"], result.Limit);
                var obj = Instantiate(Resources.Load("_Common/_Purchase/Dialog_LimitOver")) as GameObject;
                obj.GetComponent<View_DialogClose>().Init(message, () =>
                {
                    if (_didCancel != null) _didCancel();
                });
            }
            // 未成年の購入になる場合は、子供向け警告ダイアログを表示する.
            else if (result.Maxage == 1)
            {
                // Maxage 1 shows a warning with the spent amount and the limit; closing it raises
                // the lock again and goes on to the product list instead of cancelling.
                DidConnect();
                var message = string.Format(Localization.instance["IAP_MINOR_ATTENTION"], result.Scamount, result.Limit);
                var obj = Instantiate(Resources.Load("_Common/_Purchase/Dialog_LongMessage")) as GameObject;
                obj.GetComponent<View_DialogClose>().Init(message, () =>
                {
                    WillConnect();
                    DispPurchaseDialog(_didFinishedPurchase, _didCancel);
                });
            }
            else
            {
                // No restriction applies; the lock is still up, and DispPurchaseDialog drops it.
                DispPurchaseDialog(_didFinishedPurchase, _didCancel);
            }
        });
    }

    /// <summary>
    /// ストアダイアログ表示.
    /// </summary>
    /// <param name="_didFinishedPurchase">購入終了時に呼び出される処理.</param>
    /// <param name="_didCancel">キャンセル時に呼び出される処理.</param>
    private static void DispPurchaseDialog(System.Action _didFinishedPurchase, System.Action _didCancel)
    {
        // Drops the lock, creates the store prefab, plays its opening animation and hands both
        // callbacks to Dialog_Purchase_Android, whose Init raises the lock again while it loads
        // products.
        DidConnect();
        var obj = Instantiate(Resources.Load("_Common/_Purchase/Dialog_Purchase")) as GameObject;
        obj.GetComponent<Animation>().Play();
        obj.AddComponent<Dialog_Purchase_Android>().Init(_didFinishedPurchase, _didCancel);
    }

    /// <summary>
    /// Raises the shared loading lock; DidConnect forces it off.
    /// </summary>
    private static void WillConnect()
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;
    }

    private static void DidConnect()
    {
        View_NowLoading.SharedInstance.ForceVisibleOff();
    }

    private void DidTapAgreement()      // 「特定商時取引法に基づく表示」をタップした.
    {
        // Downloads the text at that path on the game's access host; on error, or if this dialog
        // is already destroyed, nothing happens.
        MCNetManager.SharedInstance.StartConnectGet(
            ToString()
            , MCDownloadDataType.STRING_DATA.GetNetPriority()
            , string.Concat(YTSNetManager.SharedInstance.ACCESS_URL_HOST, "/data/common/yts_tokutei_shikin.dat")
            , MCDownloadDataType.STRING_DATA.ToString()
            , (MCNetConnection res) =>
            {
                if (IsDestroyed) return;
                if (!res.IsError)
                {
                    // This dialog is hidden while the agreement is open and shown again when the
                    // agreement closes.
                    SetActiveSelf(false);
                    // The bytes are decoded as UTF-16 (Encoding.Unicode); the first line becomes
                    // the title, and the whole text, title included, becomes the body.
                    var strings = System.Text.Encoding.Unicode.GetString(res.WWW.bytes);
                    var title = strings.Split('\n')[0];
                    Dialog_Agreement.Open(title, strings, () =>
                    {
                        SetActiveSelf(true);
                    });
                }
            }
        );
    }

    private void SetActiveSelf(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
