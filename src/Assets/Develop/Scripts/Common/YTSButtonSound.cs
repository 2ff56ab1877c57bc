/*
 * Plays a sound effect for a button: on release for buttons inside a drag panel, on click
 * otherwise, and never while the component is disabled.
 */
using UnityEngine;

public class YTSButtonSound : MonoBehaviour 
{
	public YTSSoundClip SoundClip;
	public bool IsLoop;
	private bool m_bOnDragPanel;
	
	// Use this for initialization
	void Start () {
		m_bOnDragPanel = (GetComponent<UIButtonMessageOnDragPanel>() != null);
	}
	
	void OnPress(bool isDown)
    {
		// 押しているとき
		if(!m_bOnDragPanel || !enabled || isDown)
		{
			return;
		}
		
        // A touch that turned into a drag plays no sound here.
        if(m_bOnDragPanel && UICamera.currentTouch.dragStarted)
		{
			//PGPanelで処理
			return;
		}

		YTSSoundControl.SharedInstance.PlaySE(SoundClip, IsLoop);
    }

    private void OnClick()
    {
		if(m_bOnDragPanel || !enabled)
		{
			return;
		}

		YTSSoundControl.SharedInstance.PlaySE(SoundClip, IsLoop);
    }
}
