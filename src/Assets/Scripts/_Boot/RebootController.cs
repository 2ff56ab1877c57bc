/*
 * When it starts, hides the dock, waits each frame until YTSApp.IsReady, then opens the title
 * scene and destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;

/// <summary>
/// ブート遷移後.
/// </summary>
public class RebootController : MonoBehaviour
{
    IEnumerator Start ()
    {
        Dock.SharedInstance.IsVisible = false;

        while (!YTSApp.IsReady)
        {
            yield return null;
        }

        YTSScreenNavigator.SharedInstance.GoToSceneTitle(null);
		Destroy(gameObject);
	}
}
