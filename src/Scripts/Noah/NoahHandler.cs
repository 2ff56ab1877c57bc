/*
 * A lazily created singleton that holds the title banner flag and sends the device's NoahID to the
 * server when it differs from the ID stored in PlayerPrefs. The sending flag blocks a second send
 * while one is in flight. The ID is stored only after a response without error, so a failed send
 * is retried on a later ConnectToSendID call.
 */
using UnityEngine;
using PELDETRO.Net;

/// <summary>
/// Noah(広告SDK)との橋渡し.
/// タイトルのバナー表示可否を持ち、端末のNoahIDが変わったら(初回を含む)一度だけサーバへ送る(update_noah_id).
/// </summary>
public class NoahHandler
{
	//=================================================================================================
	//【定数】
	const string SENT_ID_KEY = "NoahHandler.SentID";	// 送信済みのNoahID(PlayerPrefs)

	//=================================================================================================
	//【メンバー】
	static NoahHandler instance;
	bool m_bSending = false;	// 送信中

	public static NoahHandler SharedInstance { get { return instance ?? (instance = new NoahHandler()); } }

	/// <summary>バナー表示が許可されているか(タイトル画面の表示中のみ).</summary>
	public bool IsBannerViewEnabled { get; private set; }

	/// <summary>端末のNoahID.</summary>
	public string NoahID { get { return NoahUnity.Noah.Instance.GetNoahID(); } }

	/// <summary>未送信のNoahIDがあるか(送信中は送らない).</summary>
	public bool IsNeedSendID
	{
		get
		{
			if (m_bSending) return false;
			string id = NoahID;
			return !string.IsNullOrEmpty(id) && id != PlayerPrefs.GetString(SENT_ID_KEY, "");
		}
	}

	//=================================================================================================
	//【制御用関数】
	public void SetEnableBannerView(bool enable)
	{
		IsBannerViewEnabled = enable;
	}

	/// <summary>NoahIDをサーバへ送る. 成功したら送信済みとして覚え、失敗なら次の通信で送り直す.</summary>
	public void ConnectToSendID()
	{
		if (!IsNeedSendID) return;

		// The ID read here is the one saved on success, even if the device ID changes before the
		// reply arrives.
		string id = NoahID;
		m_bSending = true;
		var request = NetCommand.REQ_API_UPDATE_NOAH_ID.ToRequest() as ReqApiUpdateNoahId;
		request.noah_id = id;
		request.ConnectToServer(res => {
			m_bSending = false;
			if (res.IsError) return;
			PlayerPrefs.SetString(SENT_ID_KEY, id);
			PlayerPrefs.Save();
		});
	}
}
