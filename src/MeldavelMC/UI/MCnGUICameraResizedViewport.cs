/*
 * Copies the result of MCnGUICameraResizer.CalcViewport onto this camera in Start and every frame.
 * DesignWidth and DesignHeight here are separate fields and must equal the resizer's values to get
 * the same area.
 */
using UnityEngine;

/// <summary>
/// MCnGUICameraResizer と同じ表示領域を このカメラにも当てる(UI 以外のカメラ用).
/// </summary>
public class MCnGUICameraResizedViewport : MonoBehaviour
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
			cam.rect = MCnGUICameraResizer.CalcViewport(DesignWidth, DesignHeight);
		}
	}
}
