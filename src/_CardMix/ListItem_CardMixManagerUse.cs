/*
 * List row for one item used in a mix. Init shows the required count, in red when the item's Count
 * is too low, and disables the use button in that case or when locked. A tap passes the stored
 * item to the callback.
 */
using UnityEngine;

public class ListItem_CardMixManagerUse : MCView {

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	System.Action<PELDETRO.Item> m_didTap = null;
	PELDETRO.Item m_item = null;
	public void Init(PELDETRO.Item item, int useCount, System.Action<PELDETRO.Item> didTap, bool isLocked = false) {
		InitInternalLabel();
		InitInternalButton();

		m_item = item;
		m_didTap = didTap;

		Labels["PGM_numRequire"].text = useCount.ToString();
		// Example: Count 2 and useCount 3 give a red "3" and a disabled button.
		Labels["PGM_numRequire"].color = m_item.Count < useCount ? Color.red : Color.white;

		Buttons["Item"].gameObject.AddComponent<View_SupervisorSmall>().Init(item);

		bool isDisable = isLocked || m_item.Count < useCount;
		Buttons["UseButton"].SetEnable(!isDisable);
	}

	void DidTap() {
		if(m_didTap != null) {
			m_didTap(m_item);
		}
	}
}
