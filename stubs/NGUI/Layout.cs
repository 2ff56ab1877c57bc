// Stand-in for NGUI 2.x (layout and scrolling: UIDraggablePanel, UIDragPanelContents, UICenterOnChild, UIGrid, UITable):
// written from the calls in src/; not NGUI's code. The panel moves plainly: no scroll bars, no physics.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A clipped panel whose contents are dragged; moving it shifts the clip range the other way.</summary>
public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Which axes a drag moves (1 = moves, 0 = fixed).</summary>
	public Vector3 scale = new Vector3(1f, 1f, 0f);
	/// <summary>Speed (units a second) the panel keeps after a drag.</summary>
	public Vector3 currentMomentum = Vector3.zero;
	public float momentumAmount = 35f;

	Bounds mBounds;
	bool mCalculatedBounds;
	bool mPressed;

	/// <summary>The UIPanel on the same object.</summary>
	public UIPanel panel
	{
		get
		{
			var p = NGUITools.FindOwn<UIPanel>(gameObject);
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	/// <summary>Bounds of the contents' widgets in the panel's space.</summary>
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = NGUITools.CalculateRelativeWidgetBounds(transform, transform);
			}
			return mBounds;
		}
	}

	public bool shouldMoveHorizontally { get { return scale.x != 0f && bounds.size.x > panel.clipRange.z + 0.001f; } }
	public bool shouldMoveVertically { get { return scale.y != 0f && bounds.size.y > panel.clipRange.w + 0.001f; } }

	/// <summary>Moves the contents by relative; the clip window stays where it is on screen.</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		var p = panel;
		var cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}

	/// <summary>Offset that brings the contents back inside the clip window (along the moving axes).</summary>
	public Vector3 CalculateConstrainOffset()
	{
		var b = bounds;
		var cr = panel.clipRange;
		if (cr.z <= 0f && cr.w <= 0f) return Vector3.zero;
		float halfW = cr.z * 0.5f, halfH = cr.w * 0.5f;
		var offset = Vector3.zero;
		if (scale.x != 0f) offset.x = Constrain(b.min.x, b.max.x, cr.x - halfW, cr.x + halfW, true);
		if (scale.y != 0f) offset.y = Constrain(b.min.y, b.max.y, cr.y - halfH, cr.y + halfH, false);
		return offset;
	}

	static float Constrain(float min, float max, float clipMin, float clipMax, bool keepStart)
	{
		if (max - min <= clipMax - clipMin)
			return keepStart ? clipMin - min : clipMax - max; // short contents: start at the left / top
		if (min > clipMin) return clipMin - min;
		if (max < clipMax) return clipMax - max;
		return 0f;
	}

	/// <summary>Brings the contents back inside the clip window; at once, or by a spring. True if they were outside.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		var offset = CalculateConstrainOffset();
		if (NGUITools.SqrLength(offset) <= 0.0001f) return false;
		currentMomentum = Vector3.zero;
		if (instant) MoveRelative(offset);
		else SpringPanel.Begin(gameObject, transform.localPosition + offset, 13f);
		return true;
	}

	/// <summary>Puts the contents' start (left / top) at the clip window's start.</summary>
	public void ResetPosition()
	{
		mCalculatedBounds = false;
		var b = bounds;
		var cr = panel.clipRange;
		var offset = Vector3.zero;
		if (scale.x != 0f) offset.x = (cr.x - cr.z * 0.5f) - b.min.x;
		if (scale.y != 0f) offset.y = (cr.y + cr.w * 0.5f) - b.max.y;
		currentMomentum = Vector3.zero;
		MoveRelative(offset);
	}

	/// <summary>Takes the contents' bounds again (there are no scroll bars to move).</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds) mCalculatedBounds = false;
	}

	/// <summary>A touch on the contents went down (true) or up (false); on release they are kept within bounds.</summary>
	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		mPressed = pressed;
		mCalculatedBounds = false;
		var sp = NGUITools.FindOwn<SpringPanel>(gameObject);
		if (pressed)
		{
			currentMomentum = Vector3.zero;
			if (sp != null) sp.enabled = false;
		}
		else if (NGUITools.SqrLength(currentMomentum) < 0.01f)
		{
			RestrictWithinBounds(false);
		}
	}

	/// <summary>The touch moved by delta (screen units) while pressed.</summary>
	public void Drag(Vector2 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		var move = new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
		MoveRelative(move);
		float dt = Time.deltaTime > 0f ? Time.deltaTime : 1f / 30f;
		currentMomentum = move * (momentumAmount * 0.01f / dt);
	}

	void LateUpdate()
	{
		if (mPressed || NGUITools.SqrLength(currentMomentum) < 0.01f) return;
		float dt = Time.deltaTime;
		MoveRelative(currentMomentum * dt);
		currentMomentum = currentMomentum * Mathf.Clamp(1f - 9f * dt, 0f, 1f);
		if (NGUITools.SqrLength(currentMomentum) < 0.01f)
		{
			currentMomentum = Vector3.zero;
			RestrictWithinBounds(false);
		}
	}
}

/// <summary>Contents of a draggable panel: finds the panel among its parents.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
	}

	/// <summary>A touch on the contents goes down or up: the panel is pressed.</summary>
	void OnPress(bool pressed)
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
		if (enabled && draggablePanel != null) draggablePanel.Press(pressed);
	}

	/// <summary>The touch moved: the panel is dragged.</summary>
	void OnDrag(Vector2 delta)
	{
		if (enabled && draggablePanel != null) draggablePanel.Drag(delta);
	}
}

/// <summary>Springs the draggable panel above so that the child nearest the clip centre sits at the centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable() { Recenter(); }

	public void Recenter()
	{
		var drag = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
		if (drag == null) return;
		var cr = drag.panel.clipRange;
		var centre = new Vector3(cr.x, cr.y, 0f);
		float best = float.MaxValue;
		Vector3 bestPos = Vector3.zero;
		mCenteredObject = null;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			var pos = NGUITools.ToSpace(drag.transform, child, Vector3.zero);
			var d = pos - centre;
			d.z = 0f;
			if (NGUITools.SqrLength(d) < best) { best = NGUITools.SqrLength(d); bestPos = pos; mCenteredObject = child.gameObject; }
		}
		if (mCenteredObject == null) return;
		var offset = centre - bestPos;
		offset = new Vector3(offset.x * drag.scale.x, offset.y * drag.scale.y, 0f);
		drag.currentMomentum = Vector3.zero;
		SpringPanel.Begin(drag.gameObject, drag.transform.localPosition + offset, springStrength);
	}
}

/// <summary>Lays out the active children on a grid of cells.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Places the children left to right / top to bottom (by name when sorted), cell by cell.</summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (hideInactive && !child.gameObject.activeSelf) continue;
			children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (var t in children)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		var drag = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}

/// <summary>Lays out the active children in rows of 'columns' (0: one column), each cell as large as its contents.</summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (hideInactive && !child.gameObject.activeSelf) continue;
			children.Add(child);
		}
		if (sorted) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int cols = columns > 0 ? columns : 1;
		var bounds = new Bounds[children.Count];
		for (int i = 0; i < children.Count; i++)
		{
			// the child's contents in the table's space, relative to the child's origin
			var b = NGUITools.CalculateRelativeWidgetBounds(transform, children[i]);
			bounds[i] = new Bounds(b.center - children[i].localPosition, b.size);
		}

		float[] colWidth = new float[cols];
		for (int i = 0; i < children.Count; i++)
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);

		float y = 0f;
		for (int row = 0; row * cols < children.Count; row++)
		{
			float x = 0f, rowHeight = 0f;
			for (int c = 0; c < cols && row * cols + c < children.Count; c++)
			{
				int i = row * cols + c;
				var b = bounds[i];
				var t = children[i];
				// top-left of the contents at (x, y)
				t.localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
				rowHeight = Mathf.Max(rowHeight, b.size.y);
			}
			y -= rowHeight + padding.y * 2f;
		}
		var drag = NGUITools.FindOwnInParents<UIDraggablePanel>(gameObject);
		if (drag != null) drag.UpdateScrollbars(true);
	}
}
