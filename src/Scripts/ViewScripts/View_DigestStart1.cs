/*
 * First panel of the Screen_DigestStart sequence; Init fills the win, loss, draw and rank labels
 * for both sides with fixed numbers and sends the button tap to DidTapEnd.
 */
using UnityEngine;
using PELDETRO;

public class View_DigestStart1 : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        InitInternalLabel();
        InitInternalButton();

        Labels["PGM_Win_H"].text = 10.ToString();
        Labels["PGM_Win_V"].text = 8.ToString();
        Labels["PGM_Lose_H"].text = 2.ToString();
        Labels["PGM_Lose_V"].text = 3.ToString();
        Labels["PGM_Draw_H"].text = 0.ToString();
        Labels["PGM_Draw_V"].text = 1.ToString();
        Labels["PGM_Rank_H"].text = 1.ToString();
        Labels["PGM_Rank_V"].text = 4.ToString();

        Buttons["Button"].target = this.gameObject;
        Buttons["Button"].functionName = "DidTapEnd";
    }

    void DidTapEnd()
    {
        // Screen_DigestStart.PlayScene01 polls until this object is gone, so destroying it here is
        // what moves the sequence on.
        Destroy(this.gameObject);
    }

}
