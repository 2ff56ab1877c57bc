/*
 * Shows series wins as stars: Init turns off five home and five away star labels, then lights them
 * from LastRecord, and DispWins lights them from FastRecord. Both do nothing while the object is
 * inactive.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

public class View_Scoreboard_OwnerVsWins : MCView
{
	readonly int MaxWinNum = 5;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(GameScore gs)
	{
		if (!IsActive()) { return; }
		
		InitInternalLabel();
		for (int idx = 1; idx <= MaxWinNum; idx++) {
			Labels[string.Format("HomeWinStar_{0}", idx)].enabled = false;
			Labels[string.Format("AwayWinStar_{0}", idx)].enabled = false;
		}
		LightUpStar(gs.LastRecord);
	}
	
	public void DispWins(GameScore gs)
	{
		if (!IsActive()) { return; }
		LightUpStar(gs.FastRecord);
	}
	
	void LightUpStar(string recordStr)
	{
		// The format is "awayWins,homeWins"; "2,1" lights AwayWinStar_1 and _2 and HomeWinStar_1.
		string[] arrWins = recordStr.Split(',');
		int secondWins = Convert.ToInt32(arrWins[0]);
		int firstWins = Convert.ToInt32(arrWins[1]);
		for (int idx = 1; idx <= secondWins; idx++) {
			Labels[string.Format("AwayWinStar_{0}", idx)].enabled = true;
		}
		for (int idx = 1; idx <= firstWins; idx++) {
			Labels[string.Format("HomeWinStar_{0}", idx)].enabled = true;
		}
	}
	
	bool IsActive()
	{
		return gameObject.activeSelf;
	}
}
