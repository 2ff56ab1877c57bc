/*
 * Shows the cached mission result announcements one after another, as dialogs.
 * `StartAnnounceResultFlow` reads the cached `RocVariousResultList` and walks seven indices in
 * order. For each index, `AnnounceResultHelper` turns it into an `AnnounceResultType`, and the
 * matching result is shown in a dialog. Each dialog runs in its own coroutine, and the flow waits
 * for that dialog's close callback before it moves to the next index. Types with no data are
 * skipped without showing anything.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PELDETRO.AnnounceResult;

/// <summary>
/// ミッションアナウンスリザルト
/// </summary>
public class AnnounceResultSController : MonoBehaviour
{
    /// <summary>
    /// Indices 0 to 6 are walked. Through the helper, index 2 maps to `OwnerVsWorkout` and index 6
    /// to `OwnerVsEvent`, so `OwnerVsEvent` is the last type checked.
    /// </summary>
    private const int VIEW_NUM = 7;

	/// <summary>
    /// アナウンスリザルトフロー
	/// </summary>
    public IEnumerator StartAnnounceResultFlow()
    {
		// The `as` cast gives null when the cache holds nothing or holds another type, and the
		// check below then ends the flow with no dialog.
		PELDETRO.Net.RocVariousResultList ro = 
			YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocVariousResultList] 
			as PELDETRO.Net.RocVariousResultList;

		if(ro == null) {
			yield break;
		}

        // (VariousResultType == 0)から順番に表示
        // カレンダーイベント残り0日を含んでいます
        for (int i = 0; i < VIEW_NUM; ++i)
        {
            AnnounceResultType type = AnnounceResultHelper.GetAnnounceResultTypeByIndex(i);

            // ロイヤルマム勤務
            if (type == AnnounceResultType.OwnerVsWorkout 
					&& ro.RocVariousResultInfoOt != null 
					&& ro.RocVariousResultInfoOt.CardId.Length > 0)
            {
                // The workout dialog is used only when the `Ot` info exists and has a non-empty
                // `CardId`. Otherwise `OwnerVsWorkout` drops to the general search below, like
                // every other type.
                yield return StartCoroutine(DispWorkoutResult(ro.RocVariousResultInfoOt));
            }
            else 
			{
				// `Array.Find` returns the first entry whose `VariousResultType` equals the type's
				// numeric value, or null if there is none. It throws if the array itself is null.
				PELDETRO.Net.RocVariousResultInfo info = Array.Find(
					ro.RocVariousResultInfo, j => j.VariousResultType == (int)type);
				if (info != null) {
					yield return StartCoroutine(DispRankingResult(info));
				}
			}
        }
    }

    /// <summary>
    /// リザルトの表示
    /// </summary>
    private IEnumerator DispRankingResult(PELDETRO.Net.RocVariousResultInfo ro)
    {
        bool bWait = true;
        // The close callback clears the captured flag that the loop below polls once a frame. If a
        // dialog never calls it, this coroutine and the whole flow never finish.
        Action didClose = () => { bWait = false; };

        // Only `LeagueLevel` gets its own dialog. Every other type, including `OwnerVsEvent`, goes
        // to the generic ranking dialog.
        switch ((AnnounceResultType)ro.VariousResultType)
        {
            case AnnounceResultType.LeagueLevel:
                Dialog_AnnounceLeagueRankingResult.Create(ro, didClose);
                break;

            default:
                Dialog_AnnounceRankingResult.Create(ro, didClose);
                break;
        }

        // didCloseが呼ばれるまで待つ
        while (bWait)
        {
            yield return null;
        }
    }

    /// <summary>
    /// ロイヤルマム勤務の表示
    /// </summary>
    private IEnumerator DispWorkoutResult(PELDETRO.Net.RocVariousResultInfoOt ro)
    {
        bool bWait = true;
        Dialog_AnnounceWorkoutRankingResult.Create(ro, () => { bWait = false;});

        // didCloseが呼ばれるまで待つ
        while(bWait)
        {
            yield return null;
        }
    }
}
namespace PELDETRO.AnnounceResult {

    // AnnounceResultType処理拡張クラス
    public class AnnounceResultHelper {

        // AnnounceResultTypeをindexに変換する
        public static AnnounceResultType GetAnnounceResultTypeByIndex(int index) {
            // Indices other than 2 and 6 are cast straight through, so index 3 gives
            // `(AnnounceResultType)3`. This relies on the enum values for those indices equaling
            // the index.
            switch(index) {
                case 2 : return AnnounceResultType.OwnerVsWorkout; 
                case 6 : return AnnounceResultType.OwnerVsEvent;
                default : return (AnnounceResultType)index;
            }
        }
    }
}
