/*
 * Adds a tap area to a label so each tap calls GoNextPage on the label. Start creates a child
 * collider whose UIButtonMessage sends DidTap to this object, and can add a button sound. Update
 * enables the collider only while text is playing and the last page has not finished, and it
 * re-places and resizes the collider when its transform changes.
 */
using UnityEngine;

/// <summary>
/// 文字送り用コンポーネント
/// </summary>
[RequireComponent(typeof(UILabelChangeSpeedExtension))]
public class ChangeSpeedMessageSequencer : MonoBehaviour
{
	public YTSSoundClip SoundClip = YTSSoundClip.SE_OK;
	public bool IsSoundLoop = false;

	private UILabelChangeSpeedExtension m_label;
	private GameObject m_collider;

	void Start()
	{
		m_label = GetComponent<UILabelChangeSpeedExtension>();
		
		m_collider = new GameObject("collider");
		MCUIManager.AddChild(gameObject, m_collider);
		m_collider.AddComponent<BoxCollider>();

		var msg = m_collider.AddComponent<UIButtonMessage>();
		msg.target = this.gameObject;
		msg.functionName = "DidTap";

		// SE_Unknown means no tap sound is added.
		if (SoundClip != YTSSoundClip.SE_Unknown)
		{
			var sound = m_collider.AddComponent<YTSButtonSound>();
			sound.SoundClip = SoundClip;
			sound.IsLoop = IsSoundLoop;
		}

		ResizeCollider();
	}

	void Update()
	{
		// Disabling the collider ends tap handling once the final page is fully shown, or before
		// playback has started.
		if (!m_label.IsBeganPlay || m_label.IsDispLastPageLastChar)
		{
			m_collider.collider.enabled = false;
			return;
		}
		m_collider.collider.enabled = true;

		if (m_collider.transform.hasChanged)
		{
			RepositionCollider();
			ResizeCollider();
			// Cleared here so the reposition and resize run again only after the next change.
			m_collider.transform.hasChanged = false;
		}
	}

	private void RepositionCollider()
	{
		// Moves the collider to the world origin, then keeps its resulting local x and y and
		// places it at local z -60.
		m_collider.transform.position = Vector3.zero;
		Vector3 labelPos = m_collider.transform.localPosition;
		m_collider.transform.localPosition = new Vector3(labelPos.x, labelPos.y, -60);
	}

	private void ResizeCollider()
	{
		Transform p = m_collider.transform.parent;
		// Divides 640×960 by the scale of each ancestor below the UIRoot, so the unit BoxCollider
		// spans that size in UIRoot space. For example, a single parent at scale 2 gives 320×480.
		// A zero scale axis gives 0.
		Vector3 r = new Vector3(640, 960, 1);
		while (p != null && p.GetComponent<UIRoot>() == null)
		{
			Vector3 s = p.localScale;

			float wx = (s.x == 0) ? 0 : r.x / s.x;
			float wy = (s.y == 0) ? 0 : r.y / s.y;
			float wz = (s.z == 0) ? 0 : r.z / s.z;
			r = new Vector3(wx, wy, wz);
			p = p.parent;
		}
		m_collider.transform.localScale = r;
	}

	private void DidTap()
	{
		m_label.GoNextPage();
	}
}
