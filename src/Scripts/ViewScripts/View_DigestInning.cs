/*
 * Inning banner for the digest; Screen_Digest.InningPlay adds this component to a loaded prefab,
 * then calls Init and SetInning.
 */
using UnityEngine;
using PELDETRO;

public class View_DigestInning : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
    }

    public void SetInning(int inning)
    {
        if(Localization.instance == null)
        {
            return;
        }

        // inning counts half-innings from 0. For example, 5 gives a = 2 and b = 1, so the format
        // key ending in 1 is filled with 3.
        int a = inning / 2;
        int b = inning % 2;

        Labels["PGM_Inning"].text = string.Format ( Localization.instance["COMMON_INNING_NUMBER" + b], a + 1);
    }

}
