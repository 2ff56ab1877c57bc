/*
 * Header row of the personal-award list, titled for fielders or pitchers, with a mask shown while
 * isPreinitiation.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// 個人賞インデックス.
/// </summary>
public class ListItem_Pennant_PersonalAwardIndex : MCView
{
	public GameObject PreinitiationMask;

	//============================================================================ Interfaces.
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//============================================================================ public.
	public void Init(PELDETRO.PennantResult.DeffencePosition defPos, bool isPreinitiation)
	{
		PreinitiationMask.SetActive(isPreinitiation);

		InitInternalLabel();

		// Fielder picks the fielder title key; any other position gets the pitcher key.
		string index = (defPos == PELDETRO.PennantResult.DeffencePosition.Fielder)
			? "INDIVIDUAL_TITLE_FIELDER"
			: "INDIVIDUAL_TITLE_PITCHER";
		Labels["PGM_IndexTitle"].text = Localization.instance[index];
	}
}
