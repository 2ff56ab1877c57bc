/*
 * The top list item lets the player pick how the result is shown, displays current and planned
 * owner-versus points, and starts a normal or full-power battle. Planned-item changes from the
 * shared battle data update m_willAddOwnerVsPoint, which feeds both the point display and the cost
 * check before a battle. Each checkbox change writes the view type into the battle data. The view
 * type is saved to local data only after a successful start.
 */
using PELDETRO;
using PELDETRO.OwnerVersus;
using UnityEngine;

public class View_ListItem_OwnerVersusBattleTop : MCView
{
	public UICheckbox CheckBoxDigest;
	public UICheckbox CheckBoxScore;
	public UICheckbox CheckBoxResult;
	public UnityEngine.GameObject PointPanelUnchanged;
	public UnityEngine.GameObject PointPanelChanged;
	public UnityEngine.GameObject Go2Button;
	public UnityEngine.GameObject Go1Button;

	private PELDETRO.OwnerVersus.OwnerVersusBattleData m_battleData;
	/// <summary>
	/// Planned recovery from queued items; when it is 0 the unchanged point panel is shown.
	/// </summary>
	private int m_willAddOwnerVsPoint;
	private OwnerVersusScreen screenData;

	protected override void OnDestroy()
	{
		if (m_battleData != null)
		{
			m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
		}
		base.OnDestroy();
	}

	public void Init(OwnerVersusBattleData data, OwnerVersusScreen screenData)
	{
		m_battleData = data;
		this.screenData = screenData;
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		// The checkboxes start from the view type saved in local data, and the battle data takes
		// the same value so it matches without a tap.
		OwnerVersusBattleData.BattleViewType type = YTSApp.SharedInstance.LocalData.Filter.OwnerVersusViewType;
		CheckBoxDigest.isChecked = (type == OwnerVersusBattleData.BattleViewType.Digest);
		CheckBoxScore.isChecked = (type == OwnerVersusBattleData.BattleViewType.ScoreBoard);
		CheckBoxResult.isChecked = (type == OwnerVersusBattleData.BattleViewType.Result);

		View_OwnerVersusTop_Bonus bonus = gameObject.GetComponent<View_OwnerVersusTop_Bonus>();
		bonus.Init(this.screenData.VersusInfo);

		m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;

		m_battleData.Viewtype = YTSApp.SharedInstance.LocalData.Filter.OwnerVersusViewType;

		UpdateDisp();
	}

	private void DidChangeWillUseItems(OwnerVersusBattleItemList itemList)
	{
		m_willAddOwnerVsPoint = itemList.GetWillRecoveryOwnerVsPoint();
		UpdateDisp();
	}

	private void UpdateDisp()
	{
		bool bWillUseItems = (m_willAddOwnerVsPoint != 0);

		PointPanelChanged.SetActive(bWillUseItems);
		PointPanelUnchanged.SetActive(!bWillUseItems);

		var user = YTSApp.SharedInstance.MyUser;

		// Capped at the maximum: 2 points now, 3 planned and a maximum of 4 show 4 in the after
		// label.
		var value = user.Info.Static.OwnerVsPointForDisplay + m_willAddOwnerVsPoint;
		if (value > user.Info.Static.MaxOwnerVsPointForDisplay)
		{
			value = user.Info.Static.MaxOwnerVsPointForDisplay;
		}

		if (bWillUseItems)
		{
			Labels["PGM_PointNowBefore"].text = user.Info.Static.OwnerVsPointForDisplay.ToString();
            Labels["PGM_PointNowBefore"].color = OwnerVersusHelper.GetOwnerVSPointDispColor(user.Info.Static.OwnerVsPointForDisplay);
            Labels["PGM_PointMaxBefore"].text = user.Info.Static.MaxOwnerVsPointForDisplay.ToString();

			Labels["PGM_PointNowAfter"].text = value.ToString();
            Labels["PGM_PointNowAfter"].color = OwnerVersusHelper.GetOwnerVSPointDispColor(value);
            Labels["PGM_PointMaxAfter"].text = user.Info.Static.MaxOwnerVsPointForDisplay.ToString();
		}
		else
		{
			Labels["PGM_PointNow"].text = user.Info.Static.OwnerVsPointForDisplay.ToString();
            Labels["PGM_PointNow"].color = OwnerVersusHelper.GetOwnerVSPointDispColor(user.Info.Static.OwnerVsPointForDisplay);
            Labels["PGM_PointMax"].text = user.Info.Static.MaxOwnerVsPointForDisplay.ToString();
		}

		// During a rank-up or rank-down match only the single Go1 button shows, and it needs the
		// full-power cost; otherwise the normal and full-power buttons each need their own cost.
		var isRank = (this.screenData.VersusInfo.IsRankUp || this.screenData.VersusInfo.IsRankDown);
		Go2Button.SetActive(!isRank);
		Go1Button.SetActive(isRank);
		if (isRank)
        {
            Buttons["UpBattleButton"].SetEnable(value >= OwnerVersusAttackType.FullPower.ToUsePoint());
            Sprites["Owner_BtnText_03"].spriteName = this.screenData.VersusInfo.IsRankUp ? "Owner_BtnText_03" : "Owner_BtnText_02";
		}
		else
		{
			Buttons["NormalPowerButton"].SetEnable(value >= OwnerVersusAttackType.NormalPower.ToUsePoint());
			Buttons["FullPowerButton"].SetEnable(value >= OwnerVersusAttackType.FullPower.ToUsePoint());
		}
    }

	private void DidTapNormalPowerBattle()
	{
		Battle(OwnerVersusAttackType.NormalPower);
	}
	private void DidTapFullPowerBattle()
	{
		Battle(OwnerVersusAttackType.FullPower);
	}

	private void Battle(OwnerVersusAttackType attackType)
	{
		// The cost is checked again at tap time using current plus planned points; on failure the
		// buttons are redrawn and no battle starts.
		var value = YTSApp.SharedInstance.MyUser.Info.Static.OwnerVsPointForDisplay + m_willAddOwnerVsPoint;
		if (value < attackType.ToUsePoint())
		{
			UpdateDisp();
			return;
		}

		BattleStart(attackType);
	}

	private void BattleStart(OwnerVersusAttackType attackType)
	{
		// AttackType is set first because the screen's play request reads it from the same battle
		// data.
		m_battleData.AttackType = attackType;
		m_battleData.StartVersus((bool bRequestSuccess)=>
		{
			if (!bRequestSuccess)
			{
				return;
			}
			// Saving only after a successful start means a failed request keeps the previously
			// stored choice.
			YTSApp.SharedInstance.LocalData.Filter.OwnerVersusViewType = m_battleData.Viewtype;
			YTSApp.SharedInstance.LocalData.WriteToFile();
		});
	}

	private void OnActivateDigest(bool state)
	{
		// Only a box turning checked sets the view type; unchecked notifications are ignored.
		if (state)
		{
			m_battleData.Viewtype = OwnerVersusBattleData.BattleViewType.Digest;
		}
	}
	private void OnActivateScore(bool state)
	{
		if (state)
		{
			m_battleData.Viewtype = OwnerVersusBattleData.BattleViewType.ScoreBoard;
		}
	}
	private void OnActivateResult(bool state)
	{
		if (state)
		{
			m_battleData.Viewtype = OwnerVersusBattleData.BattleViewType.Result;
		}
	}
}
