/*
 * Lineup panel used by both the H and V prefabs of Screen_DigestStart. Init sets the team label,
 * fills slots 1 through 9 from one fixed card id and wires the button to DidTapEnd. Destroying the
 * object there releases the waiting PlayScene02H or PlayScene02V coroutine.
 */
using UnityEngine;
using PELDETRO;

public class View_DigestStart2 : YTSView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        InitInternalLabel();
        InitInternalSFLabel();
        InitInternalSprite();
        InitInternalButton();

        SFLabels["PGM_Team"].Text = "チーム名枠";
        for (int i = 1; i < 10; i++)
        {
            SetPlayerInfo(i, 1152925799974506515UL);
        }

        Buttons["Button"].target = this.gameObject;
        Buttons["Button"].functionName = "DidTapEnd";
    }

    void DidTapEnd()
    {
        Destroy(this.gameObject);
    }

    void SetPlayerInfo(int index, ulong cardID)
    {
        var info = new PlayerCard(cardID);
        // Label keys use two-digit slot numbers such as PGM_Player01, while the sprite keys do
        // not, as in RarityIcon1.
        Labels["PGM_Player" + index.ToString("D2")].text = info.FullName;
        Labels["PGM_Pos" + index.ToString("D2")].text = info.MainPosition.ToDispStr();
        Sprites["RarityIcon" + index].spriteName = info.Rarity.ToIconSpriteName();
    }
}
