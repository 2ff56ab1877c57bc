/*
 * Scene controller for the title. OnInit clears the parts asset cache and loads the title atlas.
 * Start waits until OnDispStart sets flgDispStart, then shows the logo only the first time in a
 * run, because IsDispLogo is static, and shows the title screen afterwards.
 */
using UnityEngine;

using System.Collections;

using PELDETRO;

public class TitleSController : MCScreenController
{
    /// <summary>
    /// すでにロゴの表示が終わったか
    /// </summary>
    private static bool IsDispLogo = false;


	#region シーン管理メソッド

    // 破棄
	public override void Dispose()
	{
		base.Dispose();
	}

	// 初期化
	public override void OnInit(System.Action<bool> didEnd)
	{
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		// didEnd receives true on success, because the load callback's bError is negated.
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.Title, (bError) => didEnd(!bError));
	}

	// 表示開始
	public override void OnDispStart()
	{
		// 下部メニューを非表示
		Dock.SharedInstance.IsVisible = false;
        flgDispStart = true;
	}

#endregion

    private bool flgDispStart;

    IEnumerator Start()
    {
        while (!flgDispStart)
        {
            yield return null;
        }

        if (IsDispLogo)
        {
            DispTitle();
            yield break;
        }

        StartCoroutine(DispLogo());
    }

    void DispTitle()
    {
        AppLogger.Write("[TitleSController] DispTitle");
        MCUIManager.CreateChild(this.gameObject, Resources.Load("_Title/Screen_Title", typeof(GameObject)) as GameObject);
    }

    IEnumerator DispLogo()
    {
        GameObject go = Instantiate(Resources.Load("_Title/Screen_Logo", typeof(GameObject))) as GameObject;
        MCView view = go.GetComponent<MCView>();

        // Polls each frame until the logo view destroys itself; only then are the flag set and the
        // title created.
        while (!view.IsDestroyed)
        {
            yield return null;
        }

        IsDispLogo = true;

        DispTitle();
    }
}
