/*
 * Runs the pre-game sequence. Open stores the end callback, instantiates the prefab under the
 * anchor and calls Init, which fills the header, spawns the opening animation and starts PlayExec.
 * PlayExec plays four panels one after another. Each step spawns a panel prefab and waits until
 * that panel destroys itself on a button tap. Only after the last panel does it invoke the stored
 * callback and destroy this screen.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

public class Screen_DigestStart : YTSView
{
    /// <summary>
    /// Static, so opening a second sequence before the first finishes replaces the callback that
    /// the first one will call.
    /// </summary>
    private static Action m_didEnd;

    public static void Open(GameObject anchor, Action didEnd)
    {
        m_didEnd = didEnd;

        GameObject obj = MCUIManager.CreateChild(
              anchor,
              Resources.Load("_Digest/Screen_DigestStart") as GameObject
              );

        Screen_DigestStart screen = obj.GetComponent<Screen_DigestStart>();
        screen.Init();
    }

    private void Init()
    {
        InitInternalLabel();
        InitInternalSFLabel();
        InitInternalSprite();
        InitInternalButton();

        Sprites["Mark_H"].spriteName = "Logo_" + 0;
        Sprites["Mark_V"].spriteName = "Logo_" + 1;

        Labels["PGM_GameNum"].text = "第4試合";
        SFLabels["PGM_SFLabel_TeamName_H"].Text = "Hチーム名";
        SFLabels["PGM_SFLabel_TeamName_V"].Text = "Vチーム名";
        SFLabels["PGM_SFLabel_Owner_H"].Text = "Hオーナー名";
        SFLabels["PGM_SFLabel_Owner_V"].Text = "Vオーナー名";

        MCUIManager.CreateChild
        (
            this.gameObject,
            Resources.Load("_Digest/View_DigestStart_Top_Open") as GameObject
        );

        StartCoroutine(PlayExec());
    }

    IEnumerator PlayExec()
    {
        // Each step waits until its panel is gone before the next one starts, so only one panel is
        // shown at a time.
        yield return StartCoroutine(PlayScene01());
        yield return StartCoroutine(PlayScene02H());
        yield return StartCoroutine(PlayScene02V());
        yield return StartCoroutine(PlayScene03());

        if (m_didEnd != null)
        {
            m_didEnd();
        }
        Destroy(this.gameObject);
    }

    IEnumerator PlayScene01()
    {
        // After Init, the loop polls each frame. A destroyed UnityEngine.Object tests as false, so
        // the loop ends on the frame after the panel's DidTapEnd has run.
        var obj = MCUIManager.CreateChild(
              gameObject,
              Resources.Load("_Digest/View_DigestStart1") as GameObject
              );

        View_DigestStart1 script_obj = obj.GetComponent<View_DigestStart1>();
        script_obj.Init();

        // checking the self destroyed
        while (obj)
        {
            yield return null;
        }
    }
    IEnumerator PlayScene02H()
    {
        var obj = MCUIManager.CreateChild(
              gameObject,
              Resources.Load("_Digest/View_DigestStart2H") as GameObject
              );

        // The 02H and 02V prefabs carry the same View_DigestStart2 component.
        View_DigestStart2 script_obj = obj.GetComponent<View_DigestStart2>();
        script_obj.Init();

        // checking the self destroyed
        while (obj)
        {
            yield return null;
        }
    }
    IEnumerator PlayScene02V()
    {
        var obj = MCUIManager.CreateChild(
              gameObject,
              Resources.Load("_Digest/View_DigestStart2V") as GameObject
              );

        View_DigestStart2 script_obj = obj.GetComponent<View_DigestStart2>();
        script_obj.Init();

        // checking the self destroyed
        while (obj)
        {
            yield return null;
        }
    }
    IEnumerator PlayScene03()
    {
        var obj = MCUIManager.CreateChild(
              gameObject,
              Resources.Load("_Digest/View_DigestStart3") as GameObject
              );

        View_DigestStart3 script_obj = obj.GetComponent<View_DigestStart3>();
        script_obj.Init();

        // checking the self destroyed
        while (obj)
        {
            yield return null;
        }
    }

}
