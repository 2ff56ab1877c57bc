/*
 * Shows a score and a title whose key depends on bPersonal, e.g. false reads
 * MY_RANK_OWNERVS_ALLBONUS_TEXT_WORKOUT.
 */
using PELDETRO;
using System;
using UnityEngine;

public class View_ListItem_InfoDataTitleNext : YTSView
{
	public void Init(string strScore, bool bPersonal)
	{
		InitInternalLabel();
		InitInternalSFLabel();
		Labels["PGM_Data1"].text = strScore;
		string format = String.Format("MY_RANK_OWNERVS_{0}BONUS_TEXT_", (bPersonal ? string.Empty : "ALL"));
		SFLabels["PGM_Title"].Text = Localization.instance[format + "WORKOUT"];
	}
}
