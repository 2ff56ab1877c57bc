/*
 * Drives the client-side steps of a step-up gacha: pre-checks shown as dialogs, a confirmation
 * dialog, then the server request, with the outcome sent to a callback. Run starts a draw, Retry
 * re-draws chosen cards of a redraw result, and Decide confirms the current result and gives up
 * the retry right. Run and Retry store their callback in the shared didEnd field, and every later
 * step reads that field when it fires, so a new call replaces the callback of a flow still
 * waiting. Paths end with false and null on cancel or error, or true with a StepUpGachaResultData
 * on success.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

// 召喚の開始に関するあれこれ

namespace PELDETRO.StepUpGacha
{
    public class ExecStepUpGacha
    {
        /// <summary>
        /// Set by Run and Retry and read by every dialog and network callback of those two flows.
        /// </summary>
        System.Action<bool, StepUpGachaResultData> didEnd;

        public void Run(StepUpGachaData data, System.Action<bool, StepUpGachaResultData> didEnd)
        {
            this.didEnd = didEnd;
            PreCheckRun(data);
        }

        void PreCheckRun(StepUpGachaData data)
        {
            // リトライ権の有無の確認（リトライ権があるときはここの判定を飛ばして抽選処理に流したい。双方とも回数が残っている場合抽選処理を優先したい）
            if (data.IsHaveRetryRight)
            {
                // No request is sent on this path; the result wraps data alone.
                this.didEnd(true, new StepUpGachaResultData(data));
                return;
            }
            // 召喚数が残っているか
            //  - 召喚数が残っていなければ、即時ダイアログを表示しキャンセル
            if (!data.IsExecGacha)
            {
                string errorMessage = PELDETRO.Localization.instance["STEPUP_GACHA_ERROR_LIMIT_OVER"];
                // The callback fires when the dialog is closed, not when it opens.
                CommonDialogFactory.CreateSystemWithClose().Init(errorMessage, () =>
                {
                    this.didEnd(false, null);
                });
                return;
            }
            // 在庫の有無の確認
            //  - 在庫がなかったら、即時ダイアログを表示しキャンセル
            //  - 在庫が指定入手数以下なら確認ダイアログを表示するか先に進むか問う
            if (data.IsBoxGacha)
            {
                if (!data.IsExistStock)
                {
                    string errorMessage = PELDETRO.Localization.instance["STEPUP_GACHA_ERROR_OUT_OF_STOCK"];
                    CommonDialogFactory.CreateSystemWithClose().Init(errorMessage, () =>
                    {
                        this.didEnd(false, null);
                    });
                    return;
                }
                if (data.IsLessThanGainNum)
                {
                    // Yes continues to the YC check in PreCheckRun_2 and then destroys this
                    // dialog; No destroys it and reports cancellation.
                    PELDETRO.StepUpGacha.View_Dialog_StepUpGacha_StockOut dlg = PELDETRO.StepUpGacha.View_Dialog_StepUpGacha_StockOut.Open(data);
                    dlg.DidTapYesDelegate = delegate
                    {
                        PreCheckRun_2(data);
                        GameObject.Destroy(dlg.gameObject);
                    };
                    dlg.DidTapNoDelegate = delegate
                    {
                        GameObject.Destroy(dlg.gameObject);
                        this.didEnd(false, null);
                    };
                    return;
                }
            }
            PreCheckRun_2(data);
        }

        void PreCheckRun_2(StepUpGachaData data)
        {
            // 各召喚毎に必要なチェック処理
            //  - 召喚内容の確認ダイアログを表示
            
            // YC確認
            if (!data.IsEnoughGachaYC)
            {
                string errorMessage = PELDETRO.Localization.instance["STEPUP_GACHA_ERROR_EXEC_LACK_OF_YC"];
                // The lack-of-YC dialog reports failure only when it is closed.
                Dialog_LackOfYC.Create().Init(errorMessage, () =>
                {
                    this.didEnd(false, null);
                });
                return;
            }

            // 召喚内容を確認するダイアログ
            UnityEngine.GameObject go = MCUIManager.CreateChild(null, MCSceneAssets.Load("_StepUpGacha/Dialog_StepUpGacha_Configuration") as UnityEngine.GameObject);
            // The configuration prefab carries both the content view and the yes/no handler, so
            // both components come from the same GameObject.
            var con = go.GetComponent<PELDETRO.StepUpGacha.View_Dialog_StepUpGacha_Configuration>();
            con.Init(data);
            View_DialogYesNo yesnoDlg = go.GetComponent<View_DialogYesNo>();
            yesnoDlg.DidTapYesEvent += () => {
                // The loading lock is held for the whole request and released first in the
                // callback, so success and failure both unlock it.
                View_NowLoading.SharedInstance.IsVisibleLock = true;

                RequestExec(data, (bool bSuccess, StepUpGachaResultData result) =>
                {
                    View_NowLoading.SharedInstance.IsVisibleLock = false;
                    // On failure the configuration dialog is left in place; only success destroys
                    // it before reporting the result.
                    if (!bSuccess)
                    {
                        this.didEnd(false, null);
                        return;
                    }
                    GameObject.Destroy(go);
                    this.didEnd(true, result);
                });
            };
            yesnoDlg.DidTapNoEvent += () =>
            {
                GameObject.Destroy(go);
                this.didEnd(false, null);
            };
        }

        void RequestExec(StepUpGachaData data, System.Action<bool, StepUpGachaResultData> didLoad)
        {
            // Box gachas use the box draw endpoint; every other step-up gacha uses the redraw draw
            // endpoint.
            if (data.IsBoxGacha)
            {
                this.RequestExecBoxGacha(data, didLoad);
            }
            else
            {
                this.RequestExecRetryGacha(data, didLoad);
            }
        }

        void RequestExecBoxGacha(StepUpGachaData data, System.Action<bool, StepUpGachaResultData> didLoad)
        {
            ReqApiStepGachaBoxDraw req = NetCommand.REQ_API_STEP_GACHA_BOX_DRAW.ToRequest() as ReqApiStepGachaBoxDraw;
            req.gacha_id = data.ID;
            req.ConnectToServer((NetResponse res) =>
            {
                // A term-invalid error starts navigation to the my page scene and reports failure
                // at once without waiting for that navigation; other errors just report failure.
                if (res.IsError && (res.ResultCode == ServerResultCode.ERR_STEP_GACHA_TERM_INVALID))
                {
                    YTSScreenNavigator.SharedInstance.GoToSceneMypage((bool bSuccess) =>
                    {
                    });
                    didLoad(false, null);
                    return;
                }
                if (res.IsError)
                {
                    didLoad(false, null);
                    return;
                }
                // The response body is read from the shared NetCaches under its class code; a
                // missing or differently typed entry shows the invalid-response dialog and fails
                // when that dialog closes.
                RocStepGachaBoxDraw ro_ = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocStepGachaBoxDraw] as RocStepGachaBoxDraw;
                if (ro_ == null)
                {
                    YTSNetManager.DispInvalidROErrorDialog(() =>
                    {
                        didLoad(false, null);
                    });
                    return;
                }
                didLoad(true, new StepUpGachaResultData(data, ro_));
            });
        }

        void RequestExecRetryGacha(StepUpGachaData data, System.Action<bool, StepUpGachaResultData> didLoad)
        {
            ReqApiStepGachaRedrawDraw req = NetCommand.REQ_API_STEP_GACHA_REDRAW_DRAW.ToRequest() as ReqApiStepGachaRedrawDraw;
            req.gacha_id = data.ID;
            req.ConnectToServer((NetResponse res) =>
            {
                if (res.IsError && (res.ResultCode == ServerResultCode.ERR_STEP_GACHA_TERM_INVALID))
                {
                    YTSScreenNavigator.SharedInstance.GoToSceneMypage((bool bSuccess) =>
                    {
                    });
                    didLoad(false, null);
                    return;
                }
                if (res.IsError)
                {
                    didLoad(false, null);
                    return;
                }
                RocStepGachaRedrawDraw ro_ = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocStepGachaRedrawDraw] as RocStepGachaRedrawDraw;
                if (ro_ == null)
                {
                    YTSNetManager.DispInvalidROErrorDialog(() =>
                    {
                        didLoad(false, null);
                    });
                    return;
                }
                didLoad(true, new StepUpGachaResultData(data, ro_));
            });
        }

        // ------------------------

        public void Retry(StepUpGachaData data, int[] stateArr, System.Action<bool, StepUpGachaResultData> didEnd)
        {
            this.didEnd = didEnd;
            PreCheckRetry(data, stateArr);
        }

        void PreCheckRetry(StepUpGachaData data, int[] stateArr)
        {
            // YC確認
            if (!data.IsEnoughRetryYC)
            {
                string errorMessage = PELDETRO.Localization.instance["STEPUP_GACHA_ERROR_RETRY_LACK_OF_YC"];
                Dialog_LackOfYC.Create().Init(errorMessage, () =>
                {
                    this.didEnd(false, null);
                });
                return;
            }

            // 確認ダイアログ
            int retryNum = data.GainCardNum;
            // retryNum counts the cards to be re-drawn: every state equal to 2 is subtracted from
            // GainCardNum, e.g. GainCardNum 5 with states {1,2,2,1,1} gives 3; a null stateArr
            // keeps the full count.
            if (stateArr != null)
            {
                int[] cancelArr = Array.FindAll(stateArr, (state)=> {
                    return state == 2;
                });
                int cancelNum = (cancelArr == null) ? 0 : cancelArr.Length;
                retryNum -= cancelNum;
            }
            PELDETRO.StepUpGacha.View_Dialog_StepUpGacha_RetryConfirmation confirmDlg = PELDETRO.StepUpGacha.View_Dialog_StepUpGacha_RetryConfirmation.Open(data, retryNum);
            confirmDlg.DidTapYesDelegate = delegate
            {
                // Unlike the configuration dialog, this one is destroyed before the request is
                // sent.
                GameObject.Destroy(confirmDlg.gameObject);
                this.RequestReExecRetryGacha(data, stateArr);
            };
            confirmDlg.DidTapNoDelegate = delegate
            {
                GameObject.Destroy(confirmDlg.gameObject);
                this.didEnd(false, null);
            };
        }

        void RequestReExecRetryGacha(StepUpGachaData data, int[] stateArr)
        {
            ReqApiStepGachaRedrawRetry req = NetCommand.REQ_API_STEP_GACHA_REDRAW_RETRY.ToRequest() as ReqApiStepGachaRedrawRetry;
            req.gacha_id = data.ID;
            if (stateArr != null)
            {
                // States are sent as one comma-separated string in array order, e.g. {1,2,2}
                // becomes "1,2,2"; a null array leaves the field unset.
                req.players_redraw_state_csv = string.Join(",", Array.ConvertAll(stateArr, (state) => {
                    return state.ToString();
                }));
            }
            req.ConnectToServer((NetResponse res) =>
            {
                if (res.IsError && (res.ResultCode == ServerResultCode.ERR_STEP_GACHA_TERM_INVALID))
                {
                    YTSScreenNavigator.SharedInstance.GoToSceneMypage((bool bSuccess) =>
                    {
                    });
                    // didEnd here is the field set by Retry, since this method takes no callback
                    // parameter.
                    didEnd(false, null);
                    return;
                }
                if (res.IsError)
                {
                    didEnd(false, null);
                    return;
                }
                // The retry response is read from the same RocStepGachaRedrawDraw cache entry as
                // the first redraw, so both produce the same kind of result.
                RocStepGachaRedrawDraw ro_ = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocStepGachaRedrawDraw] as RocStepGachaRedrawDraw;
                if (ro_ == null)
                {
                    YTSNetManager.DispInvalidROErrorDialog(() =>
                    {
                        didEnd(false, null);
                    });
                    return;
                }
                didEnd(true, new StepUpGachaResultData(data, ro_));
            });
        }

        // ------------------------

        public void Decide(StepUpGachaData data, System.Action<bool> didEnd)
        {
            // 確認ダイアログ
            var go = MCUIManager.CreateChild(null, MCSceneAssets.Load("_StepUpGacha/Dialog_StepUpGacha_RetryCheck") as GameObject);
            var con = go.GetComponent<View_DialogYesNo>();
            // Decide uses its own callback parameter and leaves the didEnd field untouched.
            con.DidTapYesEvent += () =>
            {
                this.RequestDecided(data, (bSuccess) =>
                {
                    if (!bSuccess)
                    {
                        didEnd(false);
                        return;
                    }
                    GameObject.Destroy(go);
                    // The retry right is dropped on the client only after the server accepted the
                    // confirmation; on failure the dialog stays open and nothing changes locally.
                    StepUpGachaHelper.LoseRetryRight();
                    didEnd(true);
                });
            };
            con.DidTapNoEvent += () =>
            {
                GameObject.Destroy(go);
                didEnd(false);
            };
        }

        void RequestDecided(StepUpGachaData data, System.Action<bool> didEnd)
        {
            ReqApiStepGachaRedrawConfirm req = NetCommand.REQ_API_STEP_GACHA_REDRAW_CONFIRM.ToRequest() as ReqApiStepGachaRedrawConfirm;
            req.gacha_id = data.ID;
            req.ConnectToServer((NetResponse res) =>
            {
                // Every error, including term-invalid, is reported as plain failure with no scene
                // navigation.
                if (res.IsError)
                {
                    didEnd(false);
                    return;
                }
                didEnd(true);
            });
        }
    }
}
