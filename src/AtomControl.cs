/*
 * Reads a campaign ID and serial code from the first command-line argument that starts with the
 * campaign scheme. Parse fills them from the query string and remembers the URL only when both are
 * present. DisposeURLScheme records that URL in a static field, so later instances in the same
 * process skip it.
 */
using System;

/// <summary>
/// キャンペーン(提携先サイト)から URL スキームで起動された時のシリアルコード.
/// 起動 URL「peldetro://campaign?cid=[キャンペーンID]&amp;serial=[シリアルコード]」を読む.
/// 端末では URL スキームの起動 URL が、PC ではコマンドライン引数の URL がそれにあたる.
/// 一度サーバーに送ったら DisposeURLScheme で捨て、同じ起動中は再び送らない.
/// </summary>
public class AtomControl
{
	public const string URL_SCHEME = "peldetro://campaign";

	/// <summary>送信済みで捨てた起動 URL(再起動しても同じ URL を二度送らない)</summary>
	static string s_disposedURL;

	string m_url;

	/// <summary>キャンペーンID</summary>
	public string ID { get; private set; }

	/// <summary>シリアルコード</summary>
	public string SerialCode { get; private set; }

	/// <summary>送るシリアルコードがあるか</summary>
	public bool IsHaveSerialCode
	{
		get { return !string.IsNullOrEmpty(ID) && !string.IsNullOrEmpty(SerialCode); }
	}

	public AtomControl()
	{
		foreach (string arg in Environment.GetCommandLineArgs())
		{
			// The scheme is matched without regard to case. Only the first match is parsed, even
			// if it lacks a usable query.
			if (arg.StartsWith(URL_SCHEME, StringComparison.OrdinalIgnoreCase) && arg != s_disposedURL)
			{
				Parse(arg);
				break;
			}
		}
	}

	/// <summary>
	/// 送信済みのシリアルコードを捨てる.
	/// </summary>
	public void DisposeURLScheme()
	{
		// A URL that never parsed fully is stored as null here.
		s_disposedURL = m_url;
		m_url = null;
		ID = null;
		SerialCode = null;
	}

	void Parse(string url)
	{
		int q = url.IndexOf('?');
		if (q < 0)
		{
			return;
		}

		foreach (string pair in url.Substring(q + 1).Split('&'))
		{
			int eq = pair.IndexOf('=');
			// Pairs without '=' or with an empty key are skipped.
			if (eq <= 0)
			{
				continue;
			}

			string key = pair.Substring(0, eq);
			// Values are percent-decoded. A repeated key keeps its last value, so "cid=1&cid=2"
			// gives ID "2".
			string value = Uri.UnescapeDataString(pair.Substring(eq + 1));
			if (key == "cid")
			{
				ID = value;
			}
			else if (key == "serial")
			{
				SerialCode = value;
			}
		}

		if (IsHaveSerialCode)
		{
			m_url = url;
		}
	}
}
