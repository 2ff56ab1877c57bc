/*
 * Draws one row of the owner-versus ranking from a single ranking entry. Init stores the entry,
 * and Start waits for it before filling in labels, background and class icon. A frame later it
 * builds the leader card sprite. A tap on the row body passes the entry to DidTapBodyEvent, which
 * the ranking screen uses to open that player's profile.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;

public class View_ListItem_OwnerVSRanking : YTSView
{
    public GameObject CardAnchor;
    public GameObject ClassIconAnchor;
    public UIPanel MajorRankPanel;
    public System.Action<RocOwnerVsRankingInfo> DidTapBodyEvent;
    private RocOwnerVsRankingInfo m_ro = null;

    protected override void OnDestroy()
    {
        // Clearing the event drops the screen's handler when the row is destroyed.
        DidTapBodyEvent = null;
        base.OnDestroy();
    }

    public void Init(RocOwnerVsRankingInfo ro) {
        m_ro = ro;
    }

    IEnumerator Start()
    {
        while (m_ro == null) {
            yield return null;
        }
        InitInternalLabel();
        InitInternalSprite();
        InitInternalSFLabel();

        InitDisp();

        // CardSmallつくる
        // DataはRocOwnerVsRankingInfo.LeaderCardIdから取る
        yield return null;
        CardSmall.CreateForSprite(
            new PlayerCard(m_ro.LeaderCardId),
            m_ro.AbExpCount != 0, 
            card => {
            // The card is built through a callback and may arrive after the row is destroyed. In
            // that case the card is destroyed instead of being attached.
            if (IsDestroyed) {
                Destroy(card.gameObject);
            } else {
                MCUIManager.AddChild(CardAnchor, card.gameObject);
            }
        });
    }

    private void InitDisp()
    {
        // 自分なら背景色変える
        var user = YTSApp.SharedInstance.MyUser;
        // Own or friend rows get the highlighted normal background. A major-class row hides that
        // sprite below, so the change shows only on non-major rows.
        if (user.IsOwnOrFriend(m_ro.PlayerId)) {
            Sprites["BgNormal"].spriteName = "ListItem_MainBG_On";
        }

        SFLabels["PGM_OwnerName"].Text = m_ro.OwnerName;
        SFLabels["PGM_TeamName"].Text = m_ro.TeamName;
        
        Labels["PGM_Ranking"].text = m_ro.Ranking.ToString();
        Labels["PGM_Point"].text = m_ro.RankingPoint.ToString();
        Labels["PGM_Label_RankItem"].text = Localization.instance["OWNERVS_RANKING_RANK_ITEM_NORMAL"];
        Labels["PGM_Label_Unit"].text = Localization.instance["OWNERVS_RANKING_RANK_UNIT_NORMAL"];
        Labels["PGM_TeamLevel"].text = m_ro.Level.ToString();
        // A league level of 0 or less is shown as "-".
        Labels["PGM_LeagueLevel"].text = m_ro.PennantLeagueLevel > 0 ? m_ro.PennantLeagueLevel.ToString() : "-";

        // クラス
        var classData = new OwnerVersusClassData(m_ro.OwnerClass);

        if (classData.IsClassMajor) {
            Sprites["BgMajor"].gameObject.SetActive(true);
            Sprites["BgNormal"].gameObject.SetActive(false);
            MajorRankPanel.enabled = true;
            Labels["PGM_MjRank"].text = GetMajorRankStr();
        } else {
            Sprites["BgMajor"].gameObject.SetActive(false);
            Sprites["BgNormal"].gameObject.SetActive(true);
            MajorRankPanel.enabled = false;
        }
        MCUIManager.AddChild(ClassIconAnchor, classData.CreateClassIcon().gameObject);
    }

    private string GetMajorRankStr()
    {
        // A major ranking of 0 or less shows the "no rank" text; otherwise the number is formatted
        // into the rank text, for example 12.
        if (m_ro.MajorRanking <= 0) {
            return Localization.instance["OWNERVS_RANKING_RANK_NONE"];
        }
        return string.Format(
            Localization.instance["OWNERVS_RANKING_RANK"], m_ro.MajorRanking);
    }

    private void DidTapBody()
    {
        if (DidTapBodyEvent != null) {
            DidTapBodyEvent(m_ro);
        }
    }
}
