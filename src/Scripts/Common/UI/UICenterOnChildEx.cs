/*
 * Scrolls the parent UIDraggablePanel so that a chosen child sits at the centre of its clip range,
 * springing there at springStrength. When enabled, it picks the active child nearest that centre.
 */
using UnityEngine;

/// <summary>
/// スクロールするリスト(上の UIDraggablePanel)を、子の1つが表示範囲の中央に来るように動かす.
/// centeredObject に入れた子、または Recenter で中央に一番近い子へ寄せる.
/// </summary>
public class UICenterOnChildEx : MonoBehaviour
{
	/// <summary>寄せる速さ</summary>
	public float springStrength = 8f;

	GameObject m_centeredObject;

	/// <summary>
	/// 中央の子. 入れるとその子を中央へ寄せる.
	/// </summary>
	public GameObject centeredObject
	{
		get { return m_centeredObject; }
		set
		{
			// Null only clears the record and leaves the panel where it is.
			if (value == null)
			{
				m_centeredObject = null;
				return;
			}
			Recenter(value, springStrength);
		}
	}

	void OnEnable()
	{
		Recenter();
	}

	/// <summary>
	/// 表示範囲の中央に一番近い子を中央へ寄せる.
	/// </summary>
	public void Recenter()
	{
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null)
		{
			return;
		}

		Vector4 clip = drag.panel.clipRange;
		GameObject nearest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy)
			{
				continue;
			}

			Vector3 pos = drag.transform.InverseTransformPoint(child.position);
			float dx = pos.x - clip.x;
			float dy = pos.y - clip.y;
			// Squared distance is enough for comparing; e.g. with the centre at (0,0), children at
			// (0,-100) and (0,30) score 10000 and 900, so the second one wins.
			float d = dx * dx + dy * dy;
			if (d < best)
			{
				best = d;
				nearest = child.gameObject;
			}
		}

		if (nearest != null)
		{
			Recenter(nearest, springStrength);
		}
	}

	/// <summary>
	/// 指定の子を中央へ寄せる.
	/// </summary>
	/// <param name="target">寄せる子</param>
	/// <param name="smooth">寄せる速さ</param>
	public void Recenter(GameObject target, float smooth)
	{
		// Recorded before the checks, so the target is kept even when no panel is found.
		m_centeredObject = target;

		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null || target == null)
		{
			return;
		}

		Vector4 clip = drag.panel.clipRange;
		Vector3 pos = drag.transform.InverseTransformPoint(target.transform.position);
		// Multiplying by drag.scale zeroes movement on any axis whose scale is 0; e.g. centre y 0,
		// child y -100 and scale (0,1) give an offset of (0,100).
		Vector3 offset = new Vector3((clip.x - pos.x) * drag.scale.x, (clip.y - pos.y) * drag.scale.y, 0f);

		// Clears leftover momentum before the spring starts.
		drag.currentMomentum = Vector3.zero;
		Vector3 now = drag.transform.localPosition;
		SpringPanel.Begin(drag.gameObject, new Vector3(now.x + offset.x, now.y + offset.y, now.z), smooth);
	}
}
