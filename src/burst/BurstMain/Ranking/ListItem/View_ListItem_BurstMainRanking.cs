/*
 * One row of the burst ranking list. Init stores the ranking record; the Start coroutine waits for
 * it, fills the labels and class background, then a frame later loads the leader card sprite into
 * CardAnchor. Tapping the row passes the record to DidTapBodyEvent.
 */
using UnityEngine;
using System;
using System.Collections;

using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class View_ListItem_BurstMainRanking : YTSView
{
    public GameObject CardAnchor;
    
    public Action<RocAbExpRankingInfo> DidTapBodyEvent;
    
    private RocAbExpRankingInfo m_ro;

    protected override void OnDestroy()
    {
        // Clearing the handler drops this row's reference to the list screen that subscribed.
        DidTapBodyEvent = null;
        base.OnDestroy();
    }

    public void Init(RocAbExpRankingInfo ro)
    {
        this.m_ro = ro;
    }

    private IEnumerator Start()
    {
        // Start may run before Init, so drawing waits until a record is set.
        while(m_ro == null)
            yield return null;
        
        InitInternalLabel();
        InitInternalSprite();
        InitInternalSFLabel();
        InitDisp();
        
        yield return null;

        //カード
        CardSmall.CreateForSprite(new PELDETRO.PlayerCard(m_ro.LeaderCardId), m_ro.AbExpCount != 0, (card) =>
        {
            // The card arrives asynchronously; if the row has been destroyed by then, the card is
            // destroyed instead of being attached.
            if(IsDestroyed)
            {
                Destroy(card.gameObject);
                return;
            }
            
            MCUIManager.AddChild(this.CardAnchor, card.gameObject);
        });
    }

    private void InitDisp()
    {
        if(SFLabels.ContainsKey("PGM_OwnerName"))  SFLabels["PGM_OwnerName"].Text = m_ro.OwnerName;
        if(SFLabels.ContainsKey("PGM_TeamName"))  SFLabels["PGM_TeamName"].Text = m_ro.TeamName;
        Labels["PGM_TeamLevel"].text = m_ro.Level.ToString();
        // A league level of zero or below is shown as a dash.
        Labels["PGM_LeagueLevel"].text = m_ro.PennantLeagueLevel > 0 ? m_ro.PennantLeagueLevel.ToString() : "-";
        Labels["PGM_Ranking"].text = m_ro.Ranking.ToString();
        Labels["PGM_Point"].text = m_ro.RankingPoint.ToString();
        
        OwnerVersusClassData ovcd = new OwnerVersusClassData(m_ro.OwnerClass);
        if(Sprites.ContainsKey("MainBg"))
            Sprites["MainBg"].spriteName = ovcd.GetListItemBGSpriteName();
        // For major-class owners the rival ranking background is hidden.
        if(ovcd.IsClassMajor && Sprites.ContainsKey("Rival_RankingBg"))
            Sprites["Rival_RankingBg"].enabled = false;
    }
    
    private void DidTapBody()
    {
        if(DidTapBodyEvent != null)
            DidTapBodyEvent(m_ro);
    }
}
