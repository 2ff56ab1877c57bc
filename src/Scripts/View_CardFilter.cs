/*
 * Provides a filter bar for card lists. Init takes the CardFilter for a list type from the app's
 * local filter data, sets its sort comparison and fills the labels. Each selector button opens a
 * dialog that edits that same filter object. The dialog callbacks refresh the matching label and
 * raise DidChangeEvent, so the owner can re-run Apply. Opening or closing the selector panel
 * scales it, optionally with an iTween animation. When a target list was given, its parent panel's
 * clip range shrinks or grows by the panel height. Init must run first, since the filter, the
 * label and button maps and the panel height are all set there.
 */
using System;
using System.Collections;
using UnityEngine;

public class View_CardFilter : MCView
{
	public event Action DidChangeEvent;

	public static GameObject Prefab
	{
		get
		{
			return Resources.Load("_Common/_Card/_Filter/View_CardFilter") as GameObject;
		}
	}

	/// <summary>
	/// Updated only when a state change finishes, at once without animation or in
	/// OnCompleteOpenClose after the tween, so during an animation it still holds the old state.
	/// </summary>
	public bool IsOpened { get; private set; }

	public PELDETRO.CardFilter Filter
	{
		get
		{
			return this.m_filter;
		}
	}

	private void OnEnable()
	{
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Flags every widget under the selector panel for update on every frame, whether or not the
	/// panel is animating.
	/// </summary>
	private void Update()
	{
		UIWidget[] componentsInChildren = this.SelectorPanel.GetComponentsInChildren<UIWidget>();
		foreach (UIWidget uiwidget in componentsInChildren)
		{
			uiwidget.MarkAsChanged();
		}
	}

	public PELDETRO.CardFilter Init(PELDETRO.CardFilterType type, UIList targetList)
	{
		this.m_targetList = targetList;
		// The filter returned is the object held in local filter data, so the settings forced
		// below and every dialog edit change the saved settings.
		this.m_filter = YTSApp.SharedInstance.LocalData.Filter.GetCardFilter(type);
		switch (type)
		{
		case PELDETRO.CardFilterType.CardMixNormal:
		case PELDETRO.CardFilterType.CardMixSpacial:
		case PELDETRO.CardFilterType.SkillGrant:
		case PELDETRO.CardFilterType.SkillUp:
		case PELDETRO.CardFilterType.SkillExpand:
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.CardMixBase;
			break;
		case PELDETRO.CardFilterType.CardMixLimit:
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.CardMixBase;
			break;
		case PELDETRO.CardFilterType.CardMixSub:
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.CardMixSub;
			break;
		case PELDETRO.CardFilterType.CardList:
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.Normal;
			break;
		case PELDETRO.CardFilterType.CardSell:
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.Normal;
			break;
		// Team edit always starts with team, player, skill level and skill rank set to All,
		// overwriting whatever was stored for those.
		case PELDETRO.CardFilterType.TeamEdit:
			this.m_filter.TeamSelecter = PELDETRO.CardFilter.TeamSelectType.All;
			this.m_filter.PlayerSelecter = PELDETRO.CardFilter.PlayerSelectType.All;
			this.m_filter.SkillLevelSelector = PELDETRO.CardFilter.SkillLevelSelectType.All;
			this.m_filter.SkillRankSelector = PELDETRO.CardFilter.SkillRankCategorySelectType.All;
			this.m_filter.SortCompare = PELDETRO.CardFilter.SortCompareType.Normal;
			break;
		}
		this.InitInternalButton();
		this.InitInternalLabel();
		this.InitInternalSprite();
		this.IsOpened = false;
		this.SetSelectorState(this.IsOpened, false);
		this.Labels["PGM_Team"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.TeamSelecter);
		this.Labels["PGM_Player"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.PlayerSelecter);
		this.Labels["PGM_Sort"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SortFilter);
		this.Labels["PGM_Skill1"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SkillLevelSelector);
		this.Labels["PGM_Skill2"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SkillRankSelector);
		this.Labels["PGM_PlayerView"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.PlayerInfoViewSelector);
		// The background's Y scale serves as the panel height for UpdateDispListpanel; it is read
		// after the SetSelectorState call above, so that first call shifts the clip by zero.
		this.m_selectorPanelHeight = this.Sprites["SelecterPanelBG"].transform.localScale.y;
		return this.m_filter;
	}

	/// <summary>
	/// Changes the sort and its label without raising DidChangeEvent.
	/// </summary>
	public void UpdateSortFilterForce(PELDETRO.CardFilter.SortFilterType sortType)
	{
		this.m_filter.SortFilter = sortType;
		this.Labels["PGM_Sort"].text = PELDETRO.CardFilterHelper.ToLocalizeString(sortType);
	}

	public PELDETRO.OwnPlayerCard[] Apply(PELDETRO.OwnPlayerCard[] sourceList)
	{
		return this.m_filter.Apply(sourceList);
	}

	public void DidTapOpenClose()
	{
		this.SetSelectorState(!this.IsOpened, true);
	}

	/// <summary>
	/// The arrow turns 90 degrees when open, and the button stays disabled until the change
	/// completes. With animation, the panel first snaps to the opposite scale (Y 0 when opening)
	/// and tweens to the target. OnCompleteOpenClose then receives bOpen.
	/// </summary>
	private void SetSelectorState(bool bOpen, bool bAnim = false)
	{
		this.Buttons["OpenButton"].transform.localEulerAngles = ((!bOpen) ? Vector3.zero : new Vector3(0f, 0f, 90f));
		this.Buttons["OpenButton"].SetEnable(false);
		Vector3 localScale = (!bOpen) ? Vector3.one : new Vector3(1f, 0f, 1f);
		Vector3 localScale2 = (!bOpen) ? new Vector3(1f, 0f, 1f) : Vector3.one;
		if (bAnim)
		{
			this.SelectorPanel.transform.localScale = localScale;
			Hashtable args = iTween.Hash(new object[]
			{
				"scale",
				localScale2,
				"time",
				this.AnimTime,
				"oncomplete",
				"OnCompleteOpenClose",
				"oncompletetarget",
				base.gameObject,
				"oncompleteparams",
				bOpen
			});
			iTween.ScaleTo(this.SelectorPanel.gameObject, args);
		}
		else
		{
			this.IsOpened = bOpen;
			this.SelectorPanel.transform.localScale = localScale2;
			this.Buttons["OpenButton"].SetEnable(true);
		}
		// The panel's enabled state and the list clip change at once, even while the scale is
		// still animating.
		this.SelectorPanel.enabled = bOpen;
		if (this.m_targetList != null)
		{
			this.UpdateDispListpanel(bOpen);
		}
	}

	private void OnCompleteOpenClose(bool bOpened)
	{
		this.IsOpened = bOpened;
		this.Buttons["OpenButton"].SetEnable(true);
	}

	/// <summary>
	/// With a panel height of 200, opening moves the clip centre Y by -100 and cuts the clip height
	/// by 200. Closing adds the same amounts back, so an open followed by a close cancels out.
	/// </summary>
	private void UpdateDispListpanel(bool bOpen)
	{
		UIPanel uipanel = NGUITools.FindInParents<UIPanel>(this.m_targetList.gameObject);
		float shiftY = (!bOpen) ? (this.m_selectorPanelHeight / 2f) : (-this.m_selectorPanelHeight / 2f);
		float shiftHeight = (!bOpen) ? this.m_selectorPanelHeight : (-this.m_selectorPanelHeight);
		Vector4 clipRange = uipanel.clipRange;
		Vector4 newClipRange = new Vector4(clipRange.x, clipRange.y + shiftY, clipRange.z, clipRange.w + shiftHeight);
		uipanel.clipRange = newClipRange;
		this.m_targetList.Reposition(true);
	}

	/// <summary>
	/// The selector dialogs edit m_filter directly, so these callbacks only refresh labels and
	/// notify listeners.
	/// </summary>
	private void DidTapSelecter()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Card/_Filter/Dialog_CardSelector")) as GameObject;
		gameObject.GetComponent<Dialog_CardSelector>().Init(this.m_filter, delegate
		{
			this.Labels["PGM_Team"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.TeamSelecter);
			this.Labels["PGM_Player"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.PlayerSelecter);
			if (this.DidChangeEvent != null)
			{
				this.DidChangeEvent();
			}
		});
	}

	private void DidTapSkillSelecterLeft()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Card/_Filter/Dialog_CardSkillLevelSelector")) as GameObject;
		gameObject.GetComponent<Dialog_CardSkillLevelSelector>().Init(this.m_filter, delegate
		{
			this.Labels["PGM_Skill1"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SkillLevelSelector);
			if (this.DidChangeEvent != null)
			{
				this.DidChangeEvent();
			}
		});
	}

	private void DidTapSkillSelecterRight()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Card/_Filter/Dialog_CardSkillRankSelector")) as GameObject;
		gameObject.GetComponent<Dialog_CardSkillRankSelector>().Init(this.m_filter, delegate
		{
			this.Labels["PGM_Skill2"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SkillRankSelector);
			if (this.DidChangeEvent != null)
			{
				this.DidChangeEvent();
			}
		});
	}

	private void DidTapSort()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Card/_Filter/Dialog_CardSortFilter")) as GameObject;
		// The sort dialog passes the chosen type instead, and this callback writes it into the
		// filter itself.
		gameObject.GetComponent<Dialog_CardSortFilter>().Init(this.m_filter, delegate(PELDETRO.CardFilter.SortFilterType type)
		{
			this.m_filter.SortFilter = type;
			this.Labels["PGM_Sort"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.SortFilter);
			if (this.DidChangeEvent != null)
			{
				this.DidChangeEvent();
			}
		});
	}

	private void DidTapPlayerView()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("_Common/_Card/_Filter/Dialog_CardViewModeSelector")) as GameObject;
		gameObject.GetComponent<Dialog_CardViewModeSelector>().Init(this.m_filter, delegate
		{
			this.Labels["PGM_PlayerView"].text = PELDETRO.CardFilterHelper.ToLocalizeString(this.m_filter.PlayerInfoViewSelector);
			if (this.DidChangeEvent != null)
			{
				this.DidChangeEvent();
			}
		});
	}

	public UIPanel SelectorPanel;

	private PELDETRO.CardFilter m_filter;

	private UIList m_targetList;

	private float m_selectorPanelHeight;

	/// <summary>
	/// Duration in seconds, passed to iTween as "time".
	/// </summary>
	public float AnimTime = 0.5f;
}
