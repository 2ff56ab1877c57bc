/*
 * Dialog for choosing how many secret scouts to run at once. The caller gets it from Create and
 * must then call Init, because Start waits until the end callback is set before filling labels and
 * loading the icon texture. For the Normal type every entry is selectable; otherwise the count is
 * capped by how many the user's YC can pay for, and the price label follows the selection.
 * m_selectNum is a zero-based index into that list and is shown as index + 1. Exec and cancel
 * report through the callback and then destroy the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using UnityEngine;
using System.Linq;

public class Dialog_SecretScoutMultiSelect : MCView
{
	/// <summary>
	/// Create does not set this; the value on the loaded prefab is used.
	/// </summary>
	public SecretScoutData.ExecType Type;
	public UIPanel NoYCPanel;
	public UITexture FileTexture;

	private SecretScoutData[] m_dataList;
	private int m_multiTotalCount;
	private int m_selectNum;
	private Action<bool, SecretScoutData[]> m_didEnd;
	
	public static Dialog_SecretScoutMultiSelect Create(SecretScoutData.ExecType type, SecretScoutData[] dataList)
	{
		// A single entry needs no count choice, so no dialog is built.
		if (dataList.Length <= 1)
		{
			return null;
		}
		var res = Resources.Load("_SecretScout/_Top/Dialog_SecretScoutMulti_" + type.ToString());
		var obj = Instantiate(res) as GameObject;
		var script = obj.GetComponent<Dialog_SecretScoutMultiSelect>();
		return script;
	}

	private void Awake()
	{
		m_selectNum = 0;
		if (NoYCPanel != null)
		{
			NoYCPanel.enabled = false;
		}
	}

	protected override void OnDestroy()
	{
		m_didEnd = null;
		// The loaded icon texture is destroyed along with the dialog.
		if (FileTexture.mainTexture != null)
		{
			var tex = FileTexture.mainTexture;
			FileTexture.mainTexture = null;
			Destroy(tex);
		}
		base.OnDestroy();
	}

	public void Init(SecretScoutData[] dataList, int multiTotalCount, Action<bool, SecretScoutData[]> didEnd)
	{
		m_dataList = dataList;
		m_multiTotalCount = multiTotalCount;
		m_didEnd = didEnd;
		InitSelectNum();
	}

	private void InitSelectNum()
	{
		var dataList = GetSelectDataList();
		// Defaults to the largest selectable count; when nothing is affordable this is -1.
		m_selectNum = dataList.Length - 1;
	}

	private IEnumerator Start()
	{
		while (m_didEnd == null)
		{
			yield return null;
		}
		this.InitInternalLabel();
		this.InitInternalButton();
		this.InitLabel();
		this.UpdateSelecterLabel();
		this.UpdateYCLabel();
		this.LoadFileTexture();
	}

	private void InitLabel()
	{
		this.Labels["PGM_ItemNum"].text = m_multiTotalCount.ToString();
		this.Labels["PGM_ScoutName"].text = m_dataList[0].PresentItem.GetItemInfo().Name;

		if (m_dataList[0].ButtonType == SecretScoutData.ButtonStateType.Special)
		{
			this.Labels["PGM_WindowTitle"].text = Localization.instance["SECRETSCOUT_MULTI_DIALOG_TITLE_SKILL"];
		}
		else
		{
			var key = (this.Type == SecretScoutData.ExecType.Normal) ? "SECRETSCOUT_MULTI_DIALOG_TITLE_NORMAL" : "SECRETSCOUT_MULTI_DIALOG_TITLE_VETERAN"; 
			this.Labels["PGM_WindowTitle"].text = Localization.instance[key];
		}
	}

	private void LoadFileTexture()
	{
		var manager = YTSApp.SharedInstance.SecretScoutTextureManager;
		StartCoroutine(manager.LoadImgIcon(m_dataList[0].IconUrl,
		tex =>
		{
			if (tex != null)
			{
				FileTexture.mainTexture = tex;
			}
			else
			{
				// On a failed load, an error view is attached to the texture's parent.
				var parentObj = FileTexture.transform.parent.gameObject;
				PELDETRO.SecretScoutTextureManager.AttachLoadErrorView(parentObj);
			}
		}));
	}

	private void UpdateSelecterLabel()
	{
		var dataList = GetSelectDataList();
		// When nothing is affordable, both buttons are disabled and the count shows dashes.
		if (dataList.Length <= 0)
		{
			Buttons["ChangeNumButton"].SetEnable(false);
			Buttons["OKButton"].SetEnable(false);
			Labels["PGM_SelectNum"].text = "---";
		}
		else
		{
			Buttons["ChangeNumButton"].SetEnable(true);
			Buttons["OKButton"].SetEnable(true);
			Labels["PGM_SelectNum"].text = (m_selectNum + 1).ToString();
		}
	}

	public void UpdateYCLabel()
	{
		if (this.Type == SecretScoutData.ExecType.Normal)
		{
			return;
		}
		var dataList = GetSelectDataList();
		if (dataList.Length <= 0)
		{
			this.NoYCPanel.enabled = true;
		}
		else
		{
			this.NoYCPanel.enabled = false;
			// Shows the total cost: UsePoint 1000 with three selected shows 3,000.
			this.Labels["PGM_Price"].text = (m_dataList[0].UsePoint * (m_selectNum + 1)).ToString("#,0");
		}
	}

	private SecretScoutData[] GetSelectDataList()
	{
		if (this.Type == SecretScoutData.ExecType.Normal)
		{
			return m_dataList;
		}
		// Integer division: 2500 YC at 1000 per scout allows 2 entries.
		int maxCount = YTSApp.SharedInstance.MyUser.Info.Static.Yc / m_dataList[0].UsePoint;
		return m_dataList.Take(Math.Min(maxCount, m_dataList.Length)).ToArray();
	}

	private void DidTapSelecter()
	{
		int num = 0;
		// Options read 1, 2, ... n, so an option's index equals m_selectNum.
		var arr = GetSelectDataList().Select(i => (++num).ToString()).ToArray();
		View_DialogStringSelector.Open(
			arr,
			Localization.instance["SECRETSCOUT_MULTI_SELECT_DIALOG_TITLE"],
			index =>
			{
				// Negative indexes and reselecting the current count change nothing.
				if ((index < 0) || (m_selectNum == index))
				{
					return;
				}
				m_selectNum = index;
				this.UpdateSelecterLabel();
				this.UpdateYCLabel();
			},
			m_selectNum);
	}

	private void DidTapExec()
	{
		// Runs the first m_selectNum + 1 selectable entries.
		var dataList = GetSelectDataList().Take(m_selectNum + 1).ToArray();
		m_didEnd(true, dataList);
		Destroy(gameObject);
	}

	private void DidTapCancel()
	{
		m_didEnd(false, null);
		Destroy(gameObject);
	}

	private void DidTapBuyYC()
	{
		// Shifts the dialog 8000 units along x while the purchase dialog is open; both callbacks
		// move it back.
		this.transform.Translate(8000, 0, 0);
		Dialog_Purchase.Open(
			() =>
			{
				// YC may have changed, so the selection is reset to the new maximum.
				this.InitSelectNum();
				this.UpdateSelecterLabel();
				this.UpdateYCLabel();
				this.transform.Translate(-8000, 0, 0);
			},
			() =>
			{
				this.transform.Translate(-8000, 0, 0);
			});
	}
}
