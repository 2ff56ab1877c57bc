/*
 * Shows the fan boost and wins bonus rates with their remaining time. Init writes the rates and
 * the fan icon once. Update then calls UpdateDisp every frame, and it redraws visibility, the wins
 * icon and the time labels only when either remaining time has changed.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;

/**
 * @brief   対戦画面上部の補正表示(ファンブーストと連勝ボーナス)。残り時間は毎秒更新する。
 */
public class View_OwnerVersusTop_Bonus : MCView
{
    private OwnerVersusInfo m_info;
    private long m_lastDispSec = -1;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(OwnerVersusInfo info)
    {
        m_info = info;
        InitInternalLabel();
        InitInternalSprite();

        if (m_info.FanBoostID != 0)
        {
            Sprites["FanBoostIcon"].spriteName = Item.GetSpriteName(m_info.FanBoostID);
        }
        Labels["PGM_FanBoostRate"].text = m_info.FanBoostRate.ToString() + "%";
        if (m_info.IsValidWinsBonus)
        {
            Labels["PGM_WinsBonusRate"].text = m_info.WinsBonusRate.ToString() + "%";
        }

        // The reset makes sure the first UpdateDisp after Init always redraws, even if the times
        // match the last shown values.
        m_lastDispSec = -1;
        UpdateDisp();
    }

    private void Update()
    {
        if (m_info != null)
        {
            UpdateDisp();
        }
    }

    private void UpdateDisp()
    {
        long fanSec = m_info.FanBoostRemainingTime;
        long winsSec = m_info.WinsBonusRemainingTime;
        // Both times are packed into one key so a single comparison catches a change in either;
        // for example, 90 and 30 seconds give 90000030.
        long key = fanSec * 1000000 + winsSec;
        if (key == m_lastDispSec)
        {
            return;
        }
        m_lastDispSec = key;

        bool bFan = m_info.IsExistFanBoost && m_info.FanBoostID != 0;
        Sprites["FanBoostIcon"].gameObject.SetActive(bFan);
        Labels["PGM_FanBoostRate"].gameObject.SetActive(bFan);
        Labels["PGM_FanBoostTime"].gameObject.SetActive(bFan);
        Labels["PGM_FanBoostTime"].text = ToTimeStr(fanSec);

        bool bWins = m_info.IsExistWinsBonus;
        Sprites["WinsBonusIcon"].gameObject.SetActive(bWins);
        Labels["PGM_WinsBonusRate"].gameObject.SetActive(bWins);
        Labels["PGM_WinsBonusTime"].gameObject.SetActive(bWins);
        if (bWins)
        {
            Sprites["WinsBonusIcon"].spriteName = m_info.WinsIconSpriteName;
        }
        Labels["PGM_WinsBonusTime"].text = ToTimeStr(winsSec);
    }

    // 残り時間 hh:mm:ss
    private static string ToTimeStr(long sec)
    {
        if (sec < 0) sec = 0;
        // For example, 3725 seconds gives 01:02:05. Negative times show as 00:00:00, and hours are
        // not capped at 24.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", sec / 3600, (sec / 60) % 60, sec % 60);
    }
}
