/*
 * Controls one row of player cards on the card get screen. Init must run before Players is read:
 * it collects the child player views and waits until all of them show their cards, then sets
 * IsDispComplete; ScreenIn plays the row's animation and sets IsEndAnimation when it stops.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

//スタート編集カードゲットの制御で使うクラス
public class StartEdit_OneLinePlayersControl : MonoBehaviour
{
    Animation anim;
    public View_StartEdit_Player[] Players { get; private set; }
    public bool IsDispComplete { get; private set; }
    public bool IsEndAnimation { get; private set; }

    public void Init()
    {
        IsEndAnimation = false;
        IsDispComplete = false;
        Players = gameObject.GetComponentsInChildren<View_StartEdit_Player>();
        anim = gameObject.GetComponent<Animation>();

        StartCoroutine(WaitDispAll());
    }

    IEnumerator WaitDispAll()
    {
        while(Players.Any((p) => !p.IsDispCard)) yield return null;
        IsDispComplete = true;
    }

    public void ScreenIn()
    {
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        anim.Play();
        while (anim.isPlaying) yield return null;
        IsEndAnimation = true;
    }
}
