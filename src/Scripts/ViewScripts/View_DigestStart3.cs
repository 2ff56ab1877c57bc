/*
 * Last panel of the Screen_DigestStart sequence; the button tap destroys it, which ends
 * PlayScene03.
 */
using UnityEngine;
using PELDETRO;

public class View_DigestStart3 : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        InitInternalButton();

        Buttons["Button"].target = this.gameObject;
        Buttons["Button"].functionName = "DidTapEnd";
    }

    void DidTapEnd()
    {
        Destroy(this.gameObject);
    }

}
