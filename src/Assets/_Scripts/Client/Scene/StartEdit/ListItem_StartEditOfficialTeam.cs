/*
 * Shows one official team as a list row, with its short name and logo, and reports taps back to
 * its owner along with the row itself.
 */
using UnityEngine;
using System;
using PELDETRO;

public class ListItem_StartEditOfficialTeam : MCView
{
    public int TeamId { get; private set; }

    System.Action<ListItem_StartEditOfficialTeam> m_didTap;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(
        int teamId,
        System.Action<ListItem_StartEditOfficialTeam> didTap = null)
    {
        m_didTap = didTap;

        // The label and sprite lookups must be filled before Labels and Sprites are indexed below.
        InitInternalLabel();
        InitInternalSprite();

        TeamId = teamId;
        var team = (PELDETRO.TeamID)teamId;
        Labels["PGM_TeamText"].text = team.GetShortName();
        Sprites["TeamMark"].spriteName = team.ToSpriteNameOfLogoS();
    }

    private void DidTap()
    {
        // Passes the row itself so the receiver can read TeamId, as the fan-team dialog close
        // handler does.
        if (m_didTap != null) m_didTap(this);
    }
}
