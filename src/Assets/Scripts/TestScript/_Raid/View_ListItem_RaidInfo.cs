/*
 * Fills one raid row from a RaidInfo: team logo, rank, name, level, point bar, counts and the
 * owner's name. Init stores the data and gathers the named labels and sprites, then applies
 * sprites before labels. Most fields are set only if the prefab has the named element, so one
 * class serves the rival, win and lose row prefabs.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;

public class View_ListItem_RaidInfo : YTSView {
	// 外部からセットする
	public UISlider PointBar;

	private RaidInfo m_raid;

	/// <summary>
	/// Releases all resource used by the <see cref="View_ListItem_RaidInfo"/> object.
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">Data.</param>
	public void Init(RaidInfo data) {
		m_raid = data;
		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalSFLabel();
		this.InitDispSprite();
		this.InitDispLabel();
	}

	/// <summary>
	/// スプライトの表示
	/// </summary>
	private void InitDispSprite() {
		if(Sprites.ContainsKey("TeamMark")) {
			Sprites["TeamMark"].spriteName = m_raid.RivalTeam.ToSpriteNameOfLogoS();
		}
		if (Sprites.ContainsKey ("BonusIcon")) {
			// Event raid templates show the event-point icon, and all others show a different item
			// icon.
			Sprites ["BonusIcon"].spriteName = (RaidHelper.CheckIsEventRaid((uint)m_raid.RaidTemplateID)) ? "Item_EP_mini" : "Item_SP_mini";
		}
		if(Sprites.ContainsKey("TeamRank")) {
			Sprites["TeamRank"].spriteName = m_raid.RivalRank.ToSpriteName();
		}
		if(PointBar != null) {
			PointBar.sliderValue = m_raid.RivalPointPercent;
		}
		// LogoPlate and ListBg02 are read without a key check, so every row prefab using this
		// class must contain both sprites.
		if (m_raid.IsSelfRaid) {
			Sprites["LogoPlate"].spriteName = "LogoPlate1";
			Sprites["ListBg02"].enabled = true;
		} 
		else {
			Sprites["LogoPlate"].spriteName = "LogoPlate0";
			Sprites["ListBg02"].enabled = false;
		}
	}

	/// <summary>
	/// ラベルの表示
	/// </summary>
	private void InitDispLabel() {
		if(Labels.ContainsKey("PGM_TeamName")) {
			Labels["PGM_TeamName"].text = m_raid.RivalTeamName;
		}
		if(Labels.ContainsKey("PGM_TeamLevel")) {
			Labels["PGM_TeamLevel"].text = m_raid.RivalTeamLevel.ToString();
		}
		if(Labels.ContainsKey("PGM_PointNow")) {
			Labels["PGM_PointNow"].text = m_raid.RivalPointNow.ToString();
		}
		if(Labels.ContainsKey("PGM_PointMax")) {
			Labels["PGM_PointMax"].text = m_raid.RivalPointMax.ToString();
		}

		if(Labels.ContainsKey("PGM_HelpTime")) {
			// The player's own raid hides the help count and its caption; Label_HelpTime is read
			// unchecked, so it must exist wherever PGM_HelpTime does.
			if(m_raid.IsSelfRaid) {
				Labels["PGM_HelpTime"].enabled = false;
				Labels["Label_HelpTime"].enabled = false;
			}else {
				Labels["PGM_HelpTime"].enabled = true;
				Labels["PGM_HelpTime"].text = m_raid.HelpedCount.ToString();
				Labels["Label_HelpTime"].enabled = true;
			}
		}
		if(SFLabels.ContainsKey("PGM_Finder")) {
			SFLabels["PGM_Finder"].Text = m_raid.OwnerName;
		}
	}
}
