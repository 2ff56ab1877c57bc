/*
 * Plays the login bonus dialogs for the data the server left in the network cache. Normal bonuses,
 * next-bonus previews and news come from the cached item list. Event bonuses come from the cached
 * event info: first the item gacha results, then either a final-step message or a preview of the
 * next step. Each dialog step waits by polling a local flag every frame until the dialog's
 * callback changes it, so these coroutines must be driven by StartCoroutine. Once the final event
 * step has been shown, the event info entry is removed from the cache.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections;
using PELDETRO.Net;

public class LoginBonusSController : MonoBehaviour
{
    public static bool IsEnableNotification = false;

    /// <summary>
    /// Server time at which the next event bonus step opens. It is the step start time plus the
    /// control table's next_bonus_time for the current bonus id and step; for example, a start of
    /// 1000 plus 3600 gives 4600. It returns 0 when no event info is cached or no matching control
    /// row exists.
    /// </summary>
    public static ulong NextStepTime
    {
        get 
        {
            RocLoginBonusEventInfo info = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusEventInfo] as RocLoginBonusEventInfo;
            if (info == null)
            {
                return 0;
            }
            Tm_new_login_bonus_control_list ctrl = YTSParams.GetNewLoginBonusControl(info.LoginBonusId, info.Step);
            if (ctrl == null)
            {
                return 0;
            }
            return info.StepStartTime + (ulong)ctrl.next_bonus_time;
        }
    }

    /// <summary>
    /// Because NextStepTime falls back to 0, this is true whenever the event info or its control
    /// row is missing.
    /// </summary>
    public static bool IsAlreadyNextStepTime
    {
        get
        {
            return YTSNetManager.SharedInstance.ServerTime >= NextStepTime;
        }
    }

    /// <summary>
    /// Ends at once when no item list is cached, so callers may start it without checking first.
    /// </summary>
    public IEnumerator StartNormalLoginBonusFlow()
    {
        RocLoginBonusItemList ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusItemList] as RocLoginBonusItemList;
        if (ro == null)
        { //開かなくて良いだけ
            yield break;
        }
        yield return StartCoroutine(NormalLoginBonusFlow(ro));
    }

    /// <summary>
    /// Runs three dialog sequences in order: received bonuses, upcoming bonuses, then news. An
    /// empty array skips its sequence. Each sequence creates one dialog, refills it for every
    /// entry, and destroys it after the last entry.
    /// </summary>
    IEnumerator NormalLoginBonusFlow(RocLoginBonusItemList ro)
    {
        if (ro.RocLoginBonusItem.Length > 0)
        {
            GameObject obj = MCUIManager.CreateChild(gameObject, Resources.Load("_Mypage/Dialog_LoginBonus") as GameObject);
            Dialog_LoginBonus bonus = obj.GetComponent<Dialog_LoginBonus>();
            bool bPlay = false;
            bonus.Init(delegate
            {
                bPlay = false;
            });
            foreach (RocLoginBonusItem i in ro.RocLoginBonusItem)
            {
                // The flag is raised before ViewCreate so that a close callback fired during
                // ViewCreate is not overwritten, and the wait loop still ends.
                bPlay = true;
                bonus.ViewCreate(i);
                while (bPlay)
                {
                    yield return null;
                }
            }
            GameObject.Destroy(bonus.gameObject);
        }

        if (ro.RocNextLoginBonusItem.Length > 0)
        {
            GameObject nextObj = MCUIManager.CreateChildFromResources(gameObject, "_Mypage/Dialog_LoginBonusNext", typeof(GameObject));
            Dialog_LoginBonus next = nextObj.GetComponent<Dialog_LoginBonus>();
            bool bPlay = false;
            next.Init(delegate
            {
                bPlay = false;
            });
            foreach (RocLoginBonusItem i in ro.RocNextLoginBonusItem)
            {
                bPlay = true;
                // Same component type as the received-bonus sequence, but ViewCreate gets true as
                // the extra argument.
                next.ViewCreate(i, true);
                while (bPlay)
                {
                    yield return null;
                }
            }
            GameObject.Destroy(next.gameObject);
        }

        if (ro.RocLoginBonusNews.Length > 0)
        {   
            GameObject obj = MCUIManager.CreateChild(gameObject, Resources.Load("_Mypage/Dialog_LoginNews") as GameObject);
            // The news component is added at runtime rather than fetched, and the whole created
            // object is destroyed after the last entry.
            Dialog_LoginNews news = obj.AddComponent<Dialog_LoginNews>();
            bool bPlay = false;
            news.Init(delegate
            {
                bPlay = false;
            });
            foreach (RocLoginBonusNews i in ro.RocLoginBonusNews)
            {
                bPlay = true;
                news.GetComponent<Dialog_LoginNews>().ViewCreate(i);
                while (bPlay)
                {
                    yield return null;
                }
            }
            GameObject.Destroy(obj);
        }
    }

    public IEnumerator StartEventLoginBonusFlow()
    {
        RocLoginBonusEventInfo ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusEventInfo] as RocLoginBonusEventInfo;
        if (ro == null)
        {
            yield break;
        }
        yield return StartCoroutine(EventLoginBonusGachaFlow(ro));
        // The next-step or final notice follows only when at least one of the two gachas granted
        // items.
        if (ro.NormalItemGachaExec.ItemGachaGainItemList.Length > 0 || ro.SpecialItemGachaExec.ItemGachaGainItemList.Length > 0)
        {
            yield return StartCoroutine(EventLoginBonusNextFlow(ro));
        }
        // Removing the cached info means later reads, including NextStepTime, find no event info.
        if (ro.NextSpecialStep == 0)
        { //最終Step
            YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocLoginBonusEventInfo);
        }
    }

    /// <summary>
    /// Shows the special gacha result before the normal one, and a null or empty result skips its
    /// dialog. Both share one bPlay flag, since the second dialog is created only after the first
    /// has closed.
    /// </summary>
    IEnumerator EventLoginBonusGachaFlow(RocLoginBonusEventInfo ro)
    {
        bool bPlay = false;
        if (ro.SpecialItemGachaExec != null && 
            ro.SpecialItemGachaExec.ItemGachaGainItemList.Length > 0)
        {
            bPlay = true;
            Dialog_ItemGacha special = 
                Dialog_ItemGacha.Create(
                    new PELDETRO.ItemGachaData(ro.SpecialItemGachaExec), 
                    false, 
                    delegate{
                        bPlay = false;
                    });
            MCUIManager.AddChild(gameObject, special.gameObject);
            while (bPlay)
            {
                yield return null;
            }
        }
        if (ro.NormalItemGachaExec != null && 
            ro.NormalItemGachaExec.ItemGachaGainItemList.Length > 0)
        {
            bPlay = true;
            Dialog_ItemGacha normal = 
                Dialog_ItemGacha.Create(
                    new PELDETRO.ItemGachaData(ro.NormalItemGachaExec), 
                    false, 
                    delegate{
                        bPlay = false;
                    });
            MCUIManager.AddChild(gameObject, normal.gameObject);
            while (bPlay)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// On the final step (NextSpecialStep is 0), shows a closable system message with the localized
    /// finish text. Otherwise it shows the next-event dialog built from the same info and waits for
    /// its callback.
    /// </summary>
    IEnumerator EventLoginBonusNextFlow(RocLoginBonusEventInfo ro)
    {
        bool bPlay = false;
        if (ro.NextSpecialStep == 0)
        { //最終Step
            bool bClose = false;
            View_DialogClose dialog = CommonDialogFactory.CreateSystemWithClose();
            dialog.Init(Localization.instance["MYPAGE_LOGINBONUS_DIALOG_FINISH"], delegate{
                bClose = true;
            });
            while (!bClose)
            {
                yield return null;
            }
            yield break;
        }
        else
        { //次ガシャ表示
            Dialog_LoginBonusNextEvent nextView = Dialog_LoginBonusNextEvent.Create();
            MCUIManager.AddChild(gameObject, nextView.gameObject);
            bPlay = true;
            nextView.Init(ro, delegate{
                bPlay = false;
            });
            while (bPlay)
            {
                yield return null;
            }
        }
    }

    public void StartConfirmMyPageLoginFlow(Action didEnd)
    {
        StartCoroutine(MyPageLoginFlow(didEnd));
    }

    /// <summary>
    /// Shows the same dialogs as the two public flows, with three differences. Normal bonuses come
    /// first. The event next/final notice runs without checking whether the gacha granted anything.
    /// didEnd is called once everything has closed, unless it is null.
    /// </summary>
    IEnumerator MyPageLoginFlow(Action didEnd)
    {
        RocLoginBonusItemList normalRo = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusItemList] as RocLoginBonusItemList;
        if (normalRo != null)
        {
            yield return StartCoroutine(NormalLoginBonusFlow(normalRo));
        }

        RocLoginBonusEventInfo eventRo = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusEventInfo] as RocLoginBonusEventInfo;
        if (eventRo != null)
        {
            yield return StartCoroutine(EventLoginBonusGachaFlow(eventRo));
            yield return StartCoroutine(EventLoginBonusNextFlow(eventRo));
            if (eventRo.NextSpecialStep == 0)
            { //最終Step
                YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocLoginBonusEventInfo);
            }
        }

        if (didEnd != null)
        {
            didEnd();
        }
    }



}
