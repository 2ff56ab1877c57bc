/*
 * Recomputes the camera rect in Start and every Update, so changes to the screen size are picked
 * up on the next frame.
 */
using UnityEngine;

/// <summary>
/// カメラの表示領域を 設計解像度の縦横比に合わせる(余る方向を黒帯にする).
/// </summary>
public class MCnGUICameraResizer : MonoBehaviour
{
	public float DesignWidth = 640f;
	public float DesignHeight = 960f;

	void Start()
	{
		Resize();
	}

	void Update()
	{
		Resize();
	}

	void Resize()
	{
		Camera cam = camera;
		if (cam != null)
		{
			cam.rect = CalcViewport(DesignWidth, DesignHeight);
		}
	}

	/// <summary>
	/// 画面(Screen)の中で 設計の縦横比を保つ最大の領域(0～1の比率).
	/// </summary>
	public static Rect CalcViewport(float designWidth, float designHeight)
	{
		if (Screen.width <= 0 || Screen.height <= 0)
		{
			// When the screen size is not known, the full screen is used, which also avoids
			// dividing by zero.
			return new Rect(0f, 0f, 1f, 1f);
		}
		float screenAspect = (float)Screen.width / Screen.height;
		float designAspect = designWidth / designHeight;
		if (screenAspect > designAspect)
		{
			// 横が余る: 左右に帯
			float w = designAspect / screenAspect;
			// Example: the design is 640x960 (aspect 0.667) and the screen is 1280x960 (aspect
			// 1.333). Then w = 0.5, so the rect spans x 0.25 to 0.75 at full height.
			return new Rect((1f - w) * 0.5f, 0f, w, 1f);
		}
		// 縦が余る: 上下に帯
		float h = screenAspect / designAspect;
		return new Rect(0f, (1f - h) * 0.5f, 1f, h);
	}
}
