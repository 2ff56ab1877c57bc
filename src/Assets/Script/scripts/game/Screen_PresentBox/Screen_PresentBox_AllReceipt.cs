/*
 * A present list screen with a button that receives, in one server call, the presents on the
 * current page that can be taken now. UpdateDisp adds the button's list item once there are items.
 * The tap reaches DidTapAllReceipt by method name. That method picks presents through
 * GetAllReceiptList, sends their indexes, shows a dialog for an auto-sold result and redraws the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 一括受け取りのあるプレゼント一覧(全体・アイテム、選手カードの基底).
/// 表示中のページのプレゼントのうち、受け取れるものをまとめて受け取る.
/// </summary>
public class Screen_PresentBox_AllReceipt : Screen_PresentBox_Base
{
	protected override void UpdateDisp()
	{
		// The button item is created once and kept. While the list is empty, no button is made.
		if (m_items.Length > 0 && m_listItemAllReceipt == null)
		{
			UIListItem component = (Instantiate(Resources.Load("_PresentBox/ListItem_PresentAllReceipt")) as GameObject).GetComponent<UIListItem>();
			UIButtonMessageOnDragPanel button = component.GetComponentInChildren<UIButtonMessageOnDragPanel>();
			button.target = base.gameObject;
			// The button calls this method by name on this object, so renaming DidTapAllReceipt
			// breaks the tap.
			button.functionName = "DidTapAllReceipt";
			m_listItemAllReceipt = component;
		}
		base.UpdateDisp();
	}

	/// <summary>表示中のページで一括受け取りするプレゼント(獲得メンバーは個別に開くので除く)</summary>
	protected PresentItem[] GetAllReceiptList()
	{
		MyUserInfo user = YTSApp.SharedInstance.MyUser;
		// Counts free card slots, and each player card taken uses one. Example: a maximum of 100
		// with 98 held leaves 2, so on a page with three cards only the first two are sent.
		int cardSpace = user.Info.Static.MaxNumCard - user.Info.Static.NowNumCard;
		List<PresentItem> list = new List<PresentItem>();
		foreach (PresentItem item in m_items.Skip(m_pageSkip.GetNowPageTopIndex()).Take(m_pageSkip.GetNowPageItemLength()))
		{
			// Secret scouts never go into the bulk list.
			if (item.TypeName == TemplateIDType.SecretScout)
			{
				continue;
			}
			if (item.TypeName == TemplateIDType.PlayerCard)
			{
				if (cardSpace <= 0)
				{
					continue;
				}
				cardSpace--;
			}
			else if (!user.IsCanReceiptItem(item))
			{
				continue;
			}
			list.Add(item);
		}
		return list.ToArray();
	}

	private void DidTapAllReceipt()
	{
		PresentItem[] list = GetAllReceiptList();
		if (list.Length == 0)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(string.Format(Localization.instance["PRESENTBOX_ERR_1"], Localization.instance["PRESENTBOX_ERR_1_2"]), null);
			return;
		}
		ReqApiGainPresentInfo req = NetCommand.REQ_API_GAIN_PRESENT_INFO.ToRequest() as ReqApiGainPresentInfo;
		// Joins the Index values as CSV. Example: presents with Index 3 and 7 give "3,7".
		req.item_index_csv = string.Join(",", list.Select(i => i.Index.ToString()).ToArray());
		req.ConnectToServer(delegate(NetResponse res)
		{
			// Nothing is redrawn when the screen is gone or the connection failed. A server error
			// still redraws, without the dialog.
			if (base.IsDestroyed || res.IsConnectError)
			{
				return;
			}
			RocGainPresentInfo ro = res.IsServerError ? null : res.ResultObjects.Find(i => i.Key == ServerClassCode.RocGainPresentInfo).Value as RocGainPresentInfo;
			if (ro != null && ro.IsAutoSelled)
			{
				// The dialog receives only the first sent present, together with the result.
				Dialog_PresentBoxAutoSell.Create().Init(list[0], ro, null);
			}
			RefleshDisp();
		});
	}
}
