/*
 * Row showing one warning text. Its prefab is loaded from Resources on first access and cached in
 * a static field, and OnDestroy clears that field so the next access loads it again.
 */
using UnityEngine;

public class ListItem_CardMixWarning : MCView {

	static GameObject OwnPrefab = null;
	public static GameObject Prefab {
		get {
			if(OwnPrefab == null) {
				OwnPrefab = Resources.Load("_CardMix/ListItem_CardMixWarning") as GameObject;
			}
			
			return OwnPrefab;
		}
	}
	
	protected override void OnDestroy() {
		OwnPrefab = null;
		base.OnDestroy();
	}
	
	public void Init(string str) {
		InitInternalLabel();
		Labels["PGM_Text"].text = str;
	}
}
