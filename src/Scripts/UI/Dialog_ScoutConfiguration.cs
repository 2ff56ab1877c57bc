/*
 * Fills the gacha confirmation dialog with the user's balance before and after one run. A ticket
 * run reads the count for the gacha's ticket type and subtracts UseTicketCount. Any other run type
 * reads the point balance for PointType and subtracts UsePoint. The InitInternal calls must run
 * first, because the keyed Labels and Sprites lookups depend on them.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;

public class Dialog_ScoutConfiguration : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(Gacha gacha, ExecSpecialGacha.ExecType type)
	{
		InitInternalLabel();
		InitInternalSprite();

		var myinfo = YTSApp.SharedInstance.MyUser;

		if (type == ExecSpecialGacha.ExecType.Ticket)
		{
			var now = myinfo.GetNowTicketCount(gacha.TicketType);

			Labels["PGM_LabelUsePt"].text = string.Format(Localization.instance["SPECIALSCOUT_CONFIG_USE_PT"], gacha.TicketType.GetName());
			Labels["PGM_Before"].text = now.ToString();
			// The shown value is a plain difference, so 3 owned and 5 used displays -2.
			Labels["PGM_After"].text = (now - gacha.UseTicketCount).ToString();

			Sprites["IconPt"].spriteName = gacha.TicketType.GetSpriteName();
		}
		else
		{
			var now = myinfo.GetNowPoint(gacha.PointType);

			Labels["PGM_LabelUsePt"].text = string.Format(Localization.instance["SPECIALSCOUT_CONFIG_USE_PT"], gacha.PointType.ToString());
			Labels["PGM_Before"].text = now.ToString();
			Labels["PGM_After"].text = (now - gacha.UsePoint).ToString();

			Sprites["IconPt"].spriteName = gacha.PointType.GetSpriteName();
		}
	}
}
