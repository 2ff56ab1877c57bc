/*
 * Shows a titled list of strings and reports which one the user picked. Open loads and caches the
 * dialog prefab, instantiates it and runs Init, which creates one list item per string, keeps the
 * item GameObjects in input order and centres the requested one. Tapping an item only centres it.
 * The OK handler maps the centred object back to its array position and passes that index to the
 * callback, while the close handler passes -1.
 */
using System.Collections;
using System;
using UnityEngine;

public class View_DialogStringSelector : MCView {
	public UIList List;
	public UICenterOnChildEx Center;
	public GameObject ListItemPrefab;

	/// <summary>
	/// Shared by every instance; OnDestroy clears it, so the next Open after any dialog is
	/// destroyed loads the prefab again.
	/// </summary>
	private static GameObject s_myPrefab = null;
	/// <summary>
	/// Item GameObjects in the same order as listStrings, so an index here is the index reported to
	/// the callback.
	/// </summary>
	private GameObject[] m_stringGOList;
	private Action<int> m_didTapDelegate;

	public static View_DialogStringSelector Open(string[] listStrings, string windowTitle, Action<int> didClose, int firstCenterIndex=0) {
		if (s_myPrefab == null) s_myPrefab = Resources.Load("_Common/Dialog_StringSelector") as GameObject;

		var go = (Instantiate(s_myPrefab) as GameObject).GetComponent<View_DialogStringSelector>();
		go.Init(listStrings, windowTitle, didClose, firstCenterIndex);
		return go;
	}

	protected override void OnDestroy() {
		s_myPrefab = null;
		m_didTapDelegate = null;
		base.OnDestroy();
	}

	private void Init(string[] listStrings, string windowTitle, Action<int> didClose, int firstCenterIndex=0) {
		m_didTapDelegate = didClose;
		InitInternalLabel();
		InitInternalButton();
		Labels["PGM_WindowTitle"].text = windowTitle;

		// listStrings must be non-empty and firstCenterIndex within its bounds, or the centring
		// line below throws.
		m_stringGOList = new GameObject[listStrings.Length];
		for (int i = 0; i < listStrings.Length; i++) {
			var item = List.CreateItem(ListItemPrefab).GetComponent<VIew_ListItemStringSelector>();
			item.Init(listStrings[i], DidTapListItem);
			m_stringGOList[i] = item.gameObject;
		}
		// 該当アイテムを中央に
		Centering(m_stringGOList[firstCenterIndex]);
	}

	private void Centering(GameObject obj) {
		StartCoroutine(CenteringInternal(obj));
	}

	private IEnumerator CenteringInternal(GameObject obj) {
		yield return null;  // 初期化時は二度行わないとセンタリングがおかしくなる
		Center.centeredObject = obj;
	}

	void DidTapOk()
	{
		// Recenter snaps the scroll first, so the item that is read is the one at rest; FindIndex
		// yields -1 if no item matches.
		Center.Recenter();
		var go = Center.centeredObject;
		int index = Array.FindIndex(m_stringGOList, i => i == go);
		// Unity defers Destroy to the end of the frame, so the callback below still runs on a live
		// object.
		Destroy(gameObject);
		if (m_didTapDelegate != null)
		{
			m_didTapDelegate(index);
		}
	}

	void DidTapClose()
	{
		Destroy(gameObject);
		if (m_didTapDelegate != null)
		{
			m_didTapDelegate(-1);
		}
	}

	void DidTapListItem(GameObject go)
	{
		Centering(go);
	}
}
