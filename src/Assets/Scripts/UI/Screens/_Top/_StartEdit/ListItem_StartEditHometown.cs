/*
 * Hometown row in the start-edit picker. Init stores the hometown id and the tap callback and
 * shows the hometown name from the parameters. DidTap passes the row itself to the callback, which
 * lets the picker center on it.
 */
using System;

public class ListItem_StartEditHometown : MCView {
	private Action<ListItem_StartEditHometown> m_didTap;

	public int HometownId { get; private set; }

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// didTap is optional; with null, taps are ignored.
	/// </summary>
	public void Init(int hometownId, Action<ListItem_StartEditHometown> didTap = null) {
		m_didTap = didTap;

		InitInternalLabel();

		HometownId = hometownId;
		
		Labels["PGM_HomeText"].text = PELDETRO.Net.YTSParams.GetHometownName(hometownId).hometown_name;
	}

	private void DidTap() {
		if (m_didTap != null) {
			m_didTap(this);
		}
	}
}
