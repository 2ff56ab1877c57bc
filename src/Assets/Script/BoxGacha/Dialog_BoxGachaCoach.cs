/*
 * Confirmation dialog for exchanging several units at a fixed EP price. It shows the box gacha
 * item, the unit price, the count, the total, and the player's EP before and after the exchange.
 * Either button runs its callback and then destroys the dialog.
 */
using System;
using UnityEngine;
using PELDETRO;

public class Dialog_BoxGachaCoach : MCView
{
	Action m_didYes;
	Action m_didNo;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init(int price,int count,Action didYes,Action didNo)
	{
		this.m_didYes = didYes;
		this.m_didNo = didNo;
		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalButton();

		// The total is price times count, e.g. price 100 and count 3 give 300 EP, so a balance of
		// 1,000 is shown as 700 after.
		int allPrice = price*count;
		PlayerInfoData data = YTSApp.SharedInstance.MyUser.Info;
		Item item = new Item(Screen_BoxGacha.SharedInstance.TmBoxGachaManagement().item_template_id,Screen_BoxGacha.SharedInstance.TmBoxGachaManagement().exchange_get_card_count);
		this.Labels["PGM_ItemName"].text = item.Name;
		Screen_HomeTown.SetItemSprite(Sprites["ItemIcon"],Screen_BoxGacha.SharedInstance.TmBoxGachaManagement().item_template_id);

		this.Labels["PGM_Price"].text = price + "EP";
		this.Labels["PGM_Count"].text = string.Format(Localization.instance["BOX_GACHA_CHANGE_COUNT"],count);
		this.Labels["PGM_TotalPrice"].text = allPrice + "EP";

		this.Labels["PGM_Before"].text = data.Static.Ep.ToString("#,0");
		this.Labels["PGM_After"].text = (data.Static.Ep-allPrice).ToString("#,0");

		// Buttons call these methods by name on this GameObject, so DidTapYes and DidTapNo must
		// keep their names.
		Buttons["OKButton"].target = gameObject;
		Buttons["OKButton"].functionName = "DidTapYes";
		Buttons["BackButton"].target = gameObject;
		Buttons["BackButton"].functionName = "DidTapNo";
	}

	void DidTapYes()
	{
		m_didYes();
		Destroy(gameObject);
	}

	void DidTapNo()
	{
		m_didNo();
		Destroy(gameObject);
	}
}
