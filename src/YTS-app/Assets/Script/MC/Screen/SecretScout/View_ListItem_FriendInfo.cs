/*
 * Shows one friend's details in a list item. Init stores the user and prepares the label and
 * sprite lookups. Start waits for Init, fills texts and sprites, and one frame later loads the
 * leader card thumbnail. Only TeamMark is required; each other label or sprite is written only if
 * the prefab has it.
 */
using UnityEngine;
using System;
using System.Collections;

using PELDETRO;

public class View_ListItem_FriendInfo : YTSView {
    PELDETRO.FriendUserInfo m_user;

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    IEnumerator Start() {
        // Start can run before Init, so it waits for the user to be set.
        while(m_user == null) { yield return null; }

        InitSprite();
        InitLabel();
        // The card image is loaded one frame after the labels.
        yield return null;
        InitCardImg();
    }

    public void Init(PELDETRO.FriendUserInfo user) {
        m_user = user;
        InitInternalLabel();
        InitInternalSprite();
        InitInternalSFLabel();
    }

    void InitLabel() {
        if(SFLabels.ContainsKey("PGM_OwnerName")) {
            SFLabels["PGM_OwnerName"].Text = m_user.OwnerName;
        }
        if(SFLabels.ContainsKey("PGM_TeamName")) {
            SFLabels["PGM_TeamName"].Text = m_user.TeamName;
        }
        if(Labels.ContainsKey("PGM_LastLoginDate")) {
            Labels["PGM_LastLoginDate"].text = m_user.GetLastLoginDateStr();
        }
        if(Labels.ContainsKey("PGM_TeamLv")) {
            Labels["PGM_TeamLv"].text = m_user.Level.ToString();
        }
        if(Labels.ContainsKey("PGM_TeamPower")) {
            Labels["PGM_TeamPower"].text = m_user.TeamPower.ToString();
        }
        if(Labels.ContainsKey("PGM_LeagueLv")) {
            Labels["PGM_LeagueLv"].text = m_user.LeagueLevel.ToString();
        }
        if(Labels.ContainsKey("PGM_Pennant")) {
            // Shown as the short pennant class name, a space, then the rank string.
            Labels["PGM_Pennant"].text = PennantLocalizeText.GetPennantClassShortName(m_user.PennantClass) + " " + PennantLocalizeText.GetRankString(m_user.PennantRank);
        }
    }

    void InitSprite() {
        // TeamMark is indexed directly, so the prefab must contain it; MainBG is optional.
        Sprites["TeamMark"].spriteName = Card_Ext.ToSpriteNameOfLogoS(m_user.FunTeam);
        if(Sprites.ContainsKey("MainBG")) {
            Sprites["MainBG"].spriteName = m_user.OwnerClass.GetListItemBGSpriteName();
        }
    }

    void InitCardImg() {
        Transform anchor = transform.Find("CardAnchor");
        // Without a CardAnchor child the card thumbnail is skipped.
        if(anchor == null) { return; }

        CardSmall.CreateForSprite(new PELDETRO.PlayerCard(m_user.LeaderCardID), m_user.IsLeaderBurst, (CardSmall card) => {
            // The card arrives later; if this view was destroyed meanwhile, the card is destroyed
            // instead of attached.
            if(IsDestroyed) {
                UnityEngine.Object.Destroy(card.gameObject);
                return;
            }
            MCUIManager.AddChild(anchor.gameObject, card.gameObject);
        });
    }
}
