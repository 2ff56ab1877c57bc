/*
 * Top screen of the secret scout. It shows cost, rarity rates and two downloaded textures, all
 * taken from the first entry of the data list, and starts scout requests. Init fills labels, wires
 * the select buttons by method name, and starts coroutines for the always-success cursor, texture
 * loading and an achievement dialog; two of these wait until the first-description screen has
 * closed. Each tap handler may first open a multi-select dialog (when Create returns one) and then
 * confirms or sends directly. Every send goes through ConnectServer, which reports the outcome to
 * its caller and, on success, passes the parsed result to the delegate given in Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Screen_SecretScout_Top : MCView
{
	public UITexture FileTexture;
	public UITexture SkillTexture;
	public GameObject TwoButtonPanel;
	public GameObject OneButtonPanel;
	public GameObject CursorAnchor;
	public GameObject RarityRootGo;
	public UIDraggablePanel ListPanel;

	private SecretScoutData[] m_dataList;
	/// <summary>
	/// Passed unchanged to each multi-select dialog.
	/// </summary>
	private int m_multiTotalCount;

	private Texture2D m_fileTexture;
	private Texture2D m_skillTexture;

	private System.Action<RocExecSpecialScout> m_execDelegate;

	/// <summary>
	/// True while a special-scout request is pending so repeat taps are ignored; ConnectServer's
	/// callback clears it on both success and failure.
	/// </summary>
	private bool m_bLockButton;

	protected override void OnDestroy()
	{
		// Textures downloaded in LoadTextures belong to this screen and are destroyed with it.
		if (m_fileTexture != null)
		{
			Destroy(m_fileTexture);
			m_fileTexture = null;
		}
		if (m_skillTexture != null)
		{
			Destroy(m_skillTexture);
			m_skillTexture = null;
		}
		m_execDelegate = null;

		base.OnDestroy();
	}

	public void Init(SecretScoutData[] dataList, int multiTotalCount, System.Action<RocExecSpecialScout> execDelegate)
	{
		m_dataList = dataList;
		m_multiTotalCount = multiTotalCount;
		m_execDelegate = execDelegate;

		this.InitInternalLabel();
		this.InitRateLabel();

		// dataList needs at least one entry, since index 0 is read. One entry shows its point
		// cost; several show the localized multi label formatted with the first entry's cost.
		if (dataList.Length <= 1)
		{
			Labels["PGM_YCLabel"].text = m_dataList[0].UsePoint.ToString();
			Labels["PGM_YCLabel_Multi"].enabled = false;
		}
		else
		{
			Labels["PGM_YCLabel"].enabled = false;
			Labels["PGM_YCLabel_Multi"].enabled = true;
			Labels["PGM_YCLabel_Multi"].text = string.Format(Localization.instance["SECRETSCOUT_TOP_YC_MULTI"], m_dataList[0].UsePoint);
		}

		this.InitButtons();

		FirstDescriptHelper.CheckDisp(FirstDescriptType.SecretScout, this.gameObject);
		this.StartCoroutine(this.InitAlwaysSuccessNormal());
		this.StartCoroutine(this.LoadTextures());
		this.StartCoroutine(this.DispAchievementIfNecessary());
	}

	private void InitButtons()
	{
		this.InitInternalButton();

		Buttons["SelectButton1"].target = this.gameObject;
		Buttons["SelectButton1"].functionName = "DidTapVeteranScout";
		Buttons["SelectButton2"].target = this.gameObject;
		Buttons["SelectButton2"].functionName = "DidTapNormalScout";

		// A Normal button type shows the two-button panel (veteran and normal); any other type
		// shows the single-button panel.
		bool bTwiceButton = m_dataList[0].ButtonType == SecretScoutData.ButtonStateType.Normal;
		TwoButtonPanel.SetActive(bTwiceButton);
		OneButtonPanel.SetActive(!bTwiceButton);
	}

	/// <summary>
	/// Runs only when the button type is Normal and IsSuccessSecretScoutNormal returns true. After
	/// the first-description screen closes, it switches off the veteran button's EffectPanel,
	/// disables that button, and adds a cursor view.
	/// </summary>
	private IEnumerator InitAlwaysSuccessNormal()
	{
		if (m_dataList[0].ButtonType != SecretScoutData.ButtonStateType.Normal || !YTSApp.SharedInstance.MyUser.Info.Static.IsSuccessSecretScoutNormal())
		{
			yield break;
		}

		while (FirstDescriptHelper.NowScreen != null)
		{
			yield return null;
		}

		UIButtonMessage beteranButton = this.Buttons["SelectButton1"];
		foreach (var p in beteranButton.GetComponentsInChildren<UIPanel>())
		{
			if (p.name == "EffectPanel")
			{
				p.enabled = false;
				break;
			}
		}
		beteranButton.SetEnable(false);

		MCUIManager.CreateChildFromResources(CursorAnchor, "_SecretScout/View_SecretScoutFirst", typeof(GameObject));
	}

	private IEnumerator LoadTextures()
	{
		SecretScoutTextureManager mgr = YTSApp.SharedInstance.SecretScoutTextureManager;
		// The two loads run one after the other, so the skill texture is requested only after the
		// file texture finishes. A null texture attaches an error view to the texture's parent
		// instead.
		yield return this.StartCoroutine(mgr.LoadImgIcon(m_dataList[0].TopFileUrl, tex =>
		{
			if (tex != null)
			{
				m_fileTexture = tex;
				FileTexture.mainTexture = tex;
			}
			else
			{
				SecretScoutTextureManager.AttachLoadErrorView(FileTexture.transform.parent.gameObject);
			}
		}));
		yield return this.StartCoroutine(mgr.LoadImgIcon(m_dataList[0].TopSkillUrl, tex =>
		{
			if (tex != null)
			{
				m_skillTexture = tex;
				SkillTexture.mainTexture = tex;
			}
			else
			{
				SecretScoutTextureManager.AttachLoadErrorView(SkillTexture.transform.parent.gameObject);
			}
		}));
	}

	private IEnumerator DispAchievementIfNecessary()
	{
		while (FirstDescriptHelper.NowScreen != null)
		{
			yield return null;
		}

		// The callback is empty; nothing follows the achievement dialog.
		Dialog_SecretaryWishAchievement.DispIfNecessary(() =>
		{
		});
	}

	/// <summary>
	/// When rarity is hidden, its panels are disabled and the list panel's y scale is set to zero.
	/// Otherwise rarityList[i] goes to label PGM_Data0(6-i), so i=0 fills PGM_Data06 and i=2 fills
	/// PGM_Data04. rarityList needs at least as many entries as SkillRank has values.
	/// </summary>
	private void InitRateLabel()
	{
		if (!m_dataList[0].IsDispRarity)
		{
			foreach (var p in RarityRootGo.GetComponentsInChildren<UIPanel>())
			{
				p.enabled = false;
			}
			ListPanel.scale.y = 0f;
			return;
		}

		int[] rarityList = m_dataList[0].RarityListOfSpecial;
		SkillRank[] rankList = (SkillRank[])System.Enum.GetValues(typeof(SkillRank));
		for (int i = rankList.Length - 1; i >= 0; i--)
		{
			Labels["PGM_Data0" + (6 - i)].text = string.Format("{0}.00%", rarityList[i]);
		}
	}

	/// <summary>
	/// With no multi-select dialog, the whole list goes to a yes/no confirmation. With one, the
	/// chosen entries are sent straight to the server without further confirmation.
	/// </summary>
	private void DidTapNormalScout()
	{
		var dialog = Dialog_SecretScoutMultiSelect.Create(SecretScoutData.ExecType.Normal, m_dataList);
		if (dialog == null)
		{
			this.DispExecConfirmNormal(m_dataList);
			return;
		}

		dialog.Init(m_dataList, m_multiTotalCount, (bExec, selectDataList) =>
		{
			if (bExec)
			{
				this.ConnectServer(SecretScoutData.ExecType.Normal, selectDataList, bSuccess =>
				{
				});
			}
		});
	}

	private void DispExecConfirmNormal(SecretScoutData[] selectDataList)
	{
		GameObject go = Resources.Load("_SecretScout/Dialog_SecretScout_ConfirmNormal", typeof(GameObject)) as GameObject;
		GameObject goDialog = Instantiate(go) as GameObject;
		View_DialogYesNo dialog = goDialog.GetComponent<View_DialogYesNo>();
		MCUIManager.AddChild(this.gameObject, dialog.gameObject);

		// The dialog is destroyed only when the request succeeds, so after a failure it stays open
		// for another try.
		dialog.DidTapYesEvent += () =>
		{
			this.ConnectServer(SecretScoutData.ExecType.Normal, selectDataList, bSuccess =>
			{
				if (bSuccess)
				{
					Destroy(dialog.gameObject);
				}
			});
		};
		dialog.DidTapNoEvent += () =>
		{
			Destroy(dialog.gameObject);
		};
	}

	private void DidTapVeteranScout()
	{
		// On either path the selection passes through DispExecConfirmVeteran, which checks points
		// before asking for confirmation.
		var dialog = Dialog_SecretScoutMultiSelect.Create(SecretScoutData.ExecType.Veteran, m_dataList);
		if (dialog == null)
		{
			this.DispExecConfirmVeteran(m_dataList);
			return;
		}

		dialog.Init(m_dataList, m_multiTotalCount, (bExec, selectDataList) =>
		{
			if (bExec)
			{
				this.DispExecConfirmVeteran(selectDataList);
			}
		});
	}

	private void DispExecConfirmVeteran(SecretScoutData[] selectDataList)
	{
		// Only the first selected entry is checked.
		if (!YTSApp.SharedInstance.MyUser.IsCanExecSecretScout(selectDataList[0]))
		{
			Dialog_LackOfYC.Create().Init(Localization.instance["SECRETSCOUT_ERROR_2"], null);
			return;
		}

		View_DialogYesNo dialog = this.DispDialogConfirmVeteran(selectDataList);
		dialog.DidTapYesEvent += () =>
		{
			this.ConnectServer(SecretScoutData.ExecType.Veteran, selectDataList, bSuccess =>
			{
				if (bSuccess)
				{
					Destroy(dialog.gameObject);
				}
			});
		};
		dialog.DidTapNoEvent += () =>
		{
			Destroy(dialog.gameObject);
		};
	}

	private View_DialogYesNo DispDialogConfirmVeteran(SecretScoutData[] selectDataList)
	{
		GameObject go = Resources.Load("_SecretScout/Dialog_SecretScout_ConfirmVeteran", typeof(GameObject)) as GameObject;
		GameObject goDialog = Instantiate(go) as GameObject;
		View_DialogYesNo dialog = goDialog.GetComponent<View_DialogYesNo>();
		MCUIManager.AddChild(this.gameObject, dialog.gameObject);

		MCSimpleView simpleView = dialog.GetComponent<MCSimpleView>();
		simpleView.InitLabel();
		// The total cost is the first entry's UsePoint times the number of entries, e.g. 50 × 3 =
		// 150. The after value is current points minus that total.
		int usePoint = selectDataList[0].UsePoint * selectDataList.Length;	// ポイント
		simpleView.Labels["PGM_WindowSubTitle"].text = string.Format(Localization.instance["SECRETSCOUT_1"], usePoint, selectDataList[0].PointType.ToString());
		simpleView.Labels["PGM_LabelUseYC"].text = string.Format(Localization.instance["SPECIALSCOUT_CONFIG_USE_PT"], selectDataList[0].PointType.ToString());
		var nowPoint = YTSApp.SharedInstance.MyUser.GetNowPoint(selectDataList[0].PointType);// 所持ポイント
		simpleView.Labels["PGM_BeforeValue"].text = nowPoint.ToString();
		simpleView.Labels["PGM_AfterValue"].text = (nowPoint - usePoint).ToString();

		return dialog;
	}

	private void DidTapSpecialScout()
	{
		if (m_bLockButton)
		{
			return;
		}

		// The dialog is created with the Normal type, but the request is sent as Veteran and
		// without a confirmation dialog.
		var dialog = Dialog_SecretScoutMultiSelect.Create(SecretScoutData.ExecType.Normal, m_dataList);
		if (dialog == null)
		{
			this.DispExecConfirmSpecialScout(m_dataList);
			return;
		}

		dialog.Init(m_dataList, m_multiTotalCount, (bExec, selectDataList) =>
		{
			if (bExec)
			{
				this.DispExecConfirmSpecialScout(selectDataList);
			}
		});
	}

	private void DispExecConfirmSpecialScout(SecretScoutData[] selectDataList)
	{
		m_bLockButton = true;
		this.ConnectServer(SecretScoutData.ExecType.Veteran, selectDataList, bSuccess =>
		{
			m_bLockButton = false;
		});
	}

	/// <summary>
	/// A destroyed screen returns without calling didEnd. A server error calls didEnd(false), as
	/// does a missing RocExecSpecialScout result, after the invalid-result dialog. On success,
	/// didEnd(true) runs before m_execDelegate, so confirmation dialogs are destroyed before the
	/// result is handed on.
	/// </summary>
	private void ConnectServer(SecretScoutData.ExecType type, SecretScoutData[] selectDataList, System.Action<bool> didEnd)
	{
		var req = SecretScoutData.ToExecRequest(type, selectDataList);
		req.ConnectToServer(res =>
		{
			if (IsDestroyed)
			{
				return;
			}
			if (res.IsError)
			{
				didEnd(false);
				return;
			}

			RocExecSpecialScout roExec = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocExecSpecialScout).Value as RocExecSpecialScout;
			if (roExec == null)
			{
				YTSNetManager.DispInvalidROErrorDialog(() =>
				{
					didEnd(false);
				});
				return;
			}

			didEnd(true);
			m_execDelegate(roExec);
		});
	}

	private void Update()
	{
		// Every frame the list panel's local x is reset to 0, cancelling any horizontal movement.
		Vector3 pos = ListPanel.transform.localPosition;
		pos.x = 0f;
		ListPanel.transform.localPosition = pos;
	}
}
