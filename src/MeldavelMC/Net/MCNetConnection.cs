using UnityEngine;
using MeldavelMC.Unity.Net;

/// <summary>
/// 終わった通信の結果.
/// </summary>
public class MCNetConnection
{
	public MCNetConnectInfo Info { get; private set; }

	/// <summary>
	/// 通信に使った WWW(タイムアウト・中断のときは破棄済み).
	/// </summary>
	public WWW WWW { get; private set; }

	/// <summary>
	/// 通信エラー(接続失敗、HTTPエラー、タイムアウト)かどうか.
	/// </summary>
	public bool IsError
	{
		get { return Error != null; }
	}

	/// <summary>
	/// エラーの内容. 成功なら null.
	/// </summary>
	public string Error { get; private set; }

	/// <summary>
	/// 受け取ったデータ. エラーなら null.
	/// </summary>
	public byte[] ResponseData { get; private set; }

	public MCNetConnection(MCNetConnectInfo info, WWW www, string error)
	{
		Info = info;
		WWW = www;
		Error = error;
		ResponseData = error == null ? www.bytes : null;
	}
}
