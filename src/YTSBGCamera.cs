/*
 * Adds a black background camera under this object at depth -100. When the attached camera's
 * viewport is shorter than the screen, the outer frame is kept and layer 8 is drawn; otherwise the
 * frame is destroyed and only the clear colour shows.
 */
using UnityEngine;

[RequireComponent(typeof(UICamera))]
[RequireComponent(typeof(MCnGUICameraResizer))]
public class YTSBGCamera : MonoBehaviour
{
	public GameObject OuterFrame;

	private	void	Start()
	{
		bool dispFrame = (camera.rect.height < 1f);

		if (dispFrame == false)
		{
			Destroy(OuterFrame);
			OuterFrame = null;
		}

		CreateCamera(dispFrame);
	}

	private	void	CreateCamera(bool bDispFrame)
	{
		var cam = new GameObject("BGCamera", typeof(Camera)).camera;

		cam.orthographic	= true;
		Debug.Log(">>>>>>>>>>>>>>>>>>> " + Screen.height);
		// The size is the inverse of the viewport height, so a height of 0.8 gives 1.25.
		cam.orthographicSize = 1f / camera.rect.height;
		cam.depth			= -100f;
		cam.nearClipPlane	= 0f;
		cam.farClipPlane	= 600f;
		cam.clearFlags		= CameraClearFlags.SolidColor;
		cam.backgroundColor = Color.black;
		cam.cullingMask		= 0;

		if (bDispFrame == true)
		{
			cam.cullingMask = (1 << 8);	// Layerを256にしてるから表示されるようにしてます
		}

		cam.transform.parent = this.transform;
		cam.transform.localPosition = Vector3.zero;
		cam.transform.localScale	= Vector3.zero;

	}

}
