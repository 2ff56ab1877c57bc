/*
 * Holds the selected present box mode and the last present list fetched, shared by the controller,
 * the menu and the list screens. RequestToServer asks the server for one mode's list and, on
 * success, takes the list from the network cache into m_list; Items turns that list into fresh
 * PresentItem objects on every read. ChangeMode only records the mode and raises DidChangeMode and
 * fetches nothing, so a list request is made separately. GetRequestNowListFunc hands out the fetch
 * method for the mode that is current at that moment.
 */
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// プレゼントボックス画面の共通データ.
/// 表示中の種別(モード)と、サーバーから受け取ったプレゼント一覧を持つ.
/// </summary>
public class PresentBoxData
{
	/// <summary>表示種別(値は get_present_list の present_type)</summary>
	public enum Mode
	{
		Whole,
		PlayerCard,
		SecretScout,
		Item,
	}

	/// <summary>一度に取得する件数(ページ送りは画面側で行う)</summary>
	const int REQUEST_COUNT = 500;

	/// <summary>
	/// Raised on every ChangeMode call, even when the mode does not change.
	/// </summary>
	public event Action<Mode> DidChangeMode;

	Mode m_nowMode = Mode.Whole;
	/// <summary>
	/// Null until the first successful request. A failed request keeps the previous list.
	/// </summary>
	RocPresentList m_list;

	public Mode NowMode
	{
		get { return m_nowMode; }
	}

	/// <summary>
	/// 今のモードのプレゼント一覧.
	/// 一覧取得後に受け取ったプレゼント(gain_present_info の結果)は、通信キャッシュが保持中の一覧(これ)へ反映して除いている.
	/// </summary>
	public PresentItem[] Items
	{
		get
		{
			if (m_list == null) {
				return new PresentItem[0];
			}
			// Each read builds new PresentItem objects, so repeated reads give separate arrays.
			return m_list.PresentInfoList.Select(i => new PresentItem(i)).ToArray();
		}
	}

	public void ChangeMode(Mode mode)
	{
		m_nowMode = mode;
		if (DidChangeMode != null) {
			DidChangeMode(mode);
		}
	}

	public void RequestWholeToServer(Action<bool> didEnd)
	{
		RequestToServer(Mode.Whole, didEnd);
	}

	public void RequestCardToServer(Action<bool> didEnd)
	{
		RequestToServer(Mode.PlayerCard, didEnd);
	}

	public void RequestScoutToServer(Action<bool> didEnd)
	{
		RequestToServer(Mode.SecretScout, didEnd);
	}

	public void RequestItemToServer(Action<bool> didEnd)
	{
		RequestToServer(Mode.Item, didEnd);
	}

	/// <summary>今のモードの一覧を取り直す関数</summary>
	public Action<Action<bool>> GetRequestNowListFunc()
	{
		// The returned delegate is fixed to the mode at call time, so a later ChangeMode does not
		// change what it requests.
		switch (m_nowMode) {
		case Mode.Whole:		return RequestWholeToServer;
		case Mode.PlayerCard:	return RequestCardToServer;
		case Mode.SecretScout:	return RequestScoutToServer;
		case Mode.Item:			return RequestItemToServer;
		default:				return null;
		}
	}

	/// <summary>モードの一覧をサーバーから取得する</summary>
	public void RequestToServer(Mode mode, Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_GET_PRESENT_LIST.ToRequest() as ReqApiGetPresentList;
		// The enum's position is sent as the type number, so Whole is 0 and Item is 3. Reordering
		// the enum changes the request.
		req.present_type = (int)mode;
		req.offset = 0;
		req.count = REQUEST_COUNT;
		req.ConnectToServer(res => {
			// The list is read from the network cache, not from the response object. On error it
			// stays null.
			var list = res.IsError ? null : YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPresentList] as RocPresentList;
			if (list != null) {
				m_list = list;
			}
			// Passes true only when a list was taken.
			didEnd(list != null);
		});
	}
}
