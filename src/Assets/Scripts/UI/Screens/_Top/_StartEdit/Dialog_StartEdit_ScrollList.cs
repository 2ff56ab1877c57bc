/*
 * Scrolling picker dialog used during start edit to choose a hometown or a fan team. Init sets the
 * title and the callback, and hides the panel until DispPanel runs 0.5 seconds later.
 * InitDispHomeList and InitDispFanTeamList fill the list and center the default row; tapping a row
 * centers on it. Decide recenters and passes the centered row to the callback, Close passes null,
 * and both destroy the dialog.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO.Net;

public class Dialog_StartEdit_ScrollList : MCView {
	public UIList List;
	public UILabel WindowTitle;
	public UIDraggablePanel DraggablePanel;
	public GameObject ListItemHomePrefab;
	public GameObject ListItemFanTeamPrefab;

	private Action<GameObject> m_didTapDelegate;

	private void Start() {
		// Replaces any panel set in the inspector with the first one found among the children.
		DraggablePanel = GetComponentInChildren<UIDraggablePanel>();
	}

	public void Init(Action<GameObject> didTap, string windowsTitle) {
		m_didTapDelegate = didTap;
		WindowTitle.text = windowsTitle;

		DraggablePanel.panel.enabled = false;
		// The panel is shown again by DispPanel after 0.5 seconds.
		Invoke("DispPanel", 0.5f);
	}

	private void DispPanel() {
		DraggablePanel.panel.enabled = true;
	}

	public void InitDispHomeList(int defaultHomeId) {
		Tm_hometown_name_list[] ary = YTSApp.SharedInstance.ParamManager.GetParam<Tm_hometown_name>().items;

		ListItem_StartEditHometown obj;
		// -1 selects the first row; any other value is compared with the loop index i, not with
		// hometown_id.
		int defaultMainIndex = defaultHomeId == -1 ? 0 : defaultHomeId;
		GameObject centerObj = null;

		// Builds 47 rows from table entries 0 to 46 of the hometown parameters.
		for (int i = 0; i < 47; i++) {
			obj = CreateObject(ListItemHomePrefab).GetComponent<ListItem_StartEditHometown>();
			obj.Init(ary[i].hometown_id, delegate(ListItem_StartEditHometown item) {
				SetCenterItem(item.gameObject);
			});

			if (defaultMainIndex == i) {
				centerObj = obj.gameObject;
			}

		}
		SetCenterItem(centerObj);
	}

	public void InitDispFanTeamList(int defaultFanTeamId) {
		ListItem_StartEditOfficialTeam obj;
		// -1 selects the team with view priority 1; any other value is compared with each row's
		// team id.
		int defaultMainIndex = defaultFanTeamId == -1 ? YTSParams.GetTeamViewPriority(1).pb_team_id : defaultFanTeamId;
		GameObject centerObj = null;

		// Builds 12 rows in view-priority order, from priority 1 to 12.
		for (int i = 0; i < 12; i++) {
			int teamId = YTSParams.GetTeamViewPriority(i + 1).pb_team_id;
			obj = CreateObject(ListItemFanTeamPrefab).GetComponent<ListItem_StartEditOfficialTeam>();
			obj.Init(teamId, delegate(ListItem_StartEditOfficialTeam item) {
				SetCenterItem(item.gameObject);
			});

			if (defaultMainIndex == teamId) {
				centerObj = obj.gameObject;
			}

		}
		SetCenterItem(centerObj);
	}

	public GameObject CreateObject(GameObject prefab) {
		UIListItem listItem = List.CreateItem(prefab);
		// The list is repositioned after every item is added, not once at the end.
		List.Reposition();

		return listItem.gameObject;
	}

	public void SetCenterItem(GameObject obj) {
		StartCoroutine(Centering(obj));
	}

	private IEnumerator Centering(GameObject obj) {
		// Centering is applied one frame later, after the list items created this frame.
		yield return null;
		UICenterOnChildEx centerChild = List.GetComponent<UICenterOnChildEx>();
		centerChild.centeredObject = obj;
	}

	private void DidTapDecide() {
		UICenterOnChildEx centerChild = List.GetComponent<UICenterOnChildEx>();
		// Recenter runs before centeredObject is read, so the row passed on reflects its result.
		centerChild.Recenter();

		if (m_didTapDelegate != null) {
			m_didTapDelegate(centerChild.centeredObject);
		}

		Destroy(this.gameObject);
	}

	private void DidTapClose() {
		if (m_didTapDelegate != null) {
			m_didTapDelegate(null);
		}

		Destroy(this.gameObject);
	}
}
