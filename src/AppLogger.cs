/*
 * Records one run of the app, from LogBegin to LogEnd, into a log file and uploads runs that never
 * reached LogEnd. LogBegin moves any leftover log file into the send file and opens a fresh
 * writer. LogEnd deletes the current file, so only unfinished runs ever reach the send file.
 * SendFileToServer uploads the tail of the send file and deletes it on success. LogDelete removes
 * both files. The static Write goes through the shared instance and is silent whenever no log is
 * open.
 */
using System;
using System.IO;
using System.Text;
using PELDETRO.Net;

/// <summary>
/// アプリの動作ログ.
/// 起動(LogBegin)からマイページ到達(LogEnd)までの記録を端末のファイル(ClientDefine.LogDirectoryPath)に書く.
/// LogEnd まで届かずに終わった回(落ちた・止まった)のログは、次の LogBegin で送信ファイルに回り、
/// ブート時にサーバー(debug_send_app_log)へ送られる.
/// サーバーがログ収集を求めていない時(RocDebugFlags の bit0 が 0)は LogDelete で全て消す.
/// </summary>
public class AppLogger : IDisposable
{
	#region 定数

	const string LOG_FILE_NAME = "app.log";
	const string SEND_FILE_NAME = "app_send.log";

	/// <summary>送信するログの最大文字数(超えた分は古い方から捨てる)</summary>
	const int MAX_SEND_LENGTH = 32 * 1024;

	#endregion

	#region メンバ変数

	/// <summary>
	/// Created lazily by SharedInstance. The static Write checks this field directly, so it writes
	/// nothing until SharedInstance has been read and LogBegin has succeeded.
	/// </summary>
	static AppLogger s_instance;

	StreamWriter m_writer;

	/// <summary>
	/// True only between a successful LogBegin and the next Close. A write failure clears it, so
	/// Write, LogEnd and Dispose all see the log as stopped.
	/// </summary>
	bool m_bLogging;

	/// <summary>
	/// Set while an upload is in flight, so that LogDelete leaves the send file to the upload
	/// callback.
	/// </summary>
	bool m_bSending;

	#endregion

	#region プロパティ

	public static AppLogger SharedInstance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new AppLogger();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// 送信するログがあるかどうか.
	/// </summary>
	public bool IsExistSendFile
	{
		get { return File.Exists(SendFilePath); }
	}

	static string LogFilePath
	{
		get { return ClientDefine.LogDirectoryPath + LOG_FILE_NAME; }
	}

	static string SendFilePath
	{
		get { return ClientDefine.LogDirectoryPath + SEND_FILE_NAME; }
	}

	#endregion

	#region メソッド

	/// <summary>
	/// ログの保存先を用意する.
	/// </summary>
	public void Init()
	{
		// Closing first lets Init be called again without leaking an open writer.
		Close();
		m_bLogging = false;

		try
		{
			Directory.CreateDirectory(ClientDefine.LogDirectoryPath);
		}
		catch (IOException)
		{
			// 容量不足などで作れない時はログを取らない
		}
	}

	/// <summary>
	/// ログを開始する. 前回 LogEnd まで届かなかったログは送信ファイルに回す.
	/// </summary>
	public void LogBegin()
	{
		Close();

		try
		{
			// The previous run's log still exists here only if LogEnd never deleted it. Appending,
			// rather than overwriting, lets several unfinished runs pile up in the send file.
			if (File.Exists(LogFilePath))
			{
				File.AppendAllText(SendFilePath, File.ReadAllText(LogFilePath, Encoding.UTF8), Encoding.UTF8);
				// The log file is deleted after copying, so the same run is not appended a second
				// time on the next LogBegin.
				File.Delete(LogFilePath);
			}

			// Opened with append set to false and UTF-8 without a BOM, so each run starts a new
			// file.
			m_writer = new StreamWriter(LogFilePath, false, new UTF8Encoding(false));
			m_bLogging = true;
		}
		catch (Exception)
		{
			// On any failure logging stays off, no header is written, and the run leaves no log.
			Close();
			return;
		}

		WriteLine("==== LogBegin " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " device=" + YTSApp.DeviceModel);
	}

	/// <summary>
	/// 正常にマイページまで届いたので、今回のログは捨てる.
	/// </summary>
	public void LogEnd()
	{
		// If logging stopped early, for example after a write failure, the partial file is kept on
		// purpose. The next LogBegin then moves it to the send file.
		if (!m_bLogging)
		{
			return;
		}

		Close();
		try
		{
			File.Delete(LogFilePath);
		}
		catch (IOException)
		{
		}
	}

	/// <summary>
	/// 今回のログも送信待ちのログも全て消して、以後は記録しない.
	/// </summary>
	public void LogDelete()
	{
		Close();
		try
		{
			File.Delete(LogFilePath);
			// During an upload the send file is left alone. On success the callback deletes it.
			if (!m_bSending)
			{
				File.Delete(SendFilePath);
			}
		}
		catch (IOException)
		{
		}
	}

	/// <summary>
	/// ログを1行書く. ログ開始前・終了後は何もしない.
	/// </summary>
	public static void Write(string message)
	{
		// This no-op path makes Write safe to call from anywhere at any time.
		if (s_instance == null || !s_instance.m_bLogging)
		{
			return;
		}
		s_instance.WriteLine(message);
	}

	/// <summary>
	/// 送信ファイルをサーバーに送る. 送れたら送信ファイルを消す.
	/// </summary>
	/// <param name="didEnd">終了時. 引数はエラーかどうか</param>
	public void SendFileToServer(Action<bool> didEnd)
	{
		string text;
		try
		{
			text = File.ReadAllText(SendFilePath, Encoding.UTF8);
		}
		catch (Exception)
		{
			// 読めない送信ファイルは送らずに捨てる
			File.Delete(SendFilePath);
			didEnd(false);
			return;
		}

		if (text.Length > MAX_SEND_LENGTH)
		{
			// Only the newest text is kept. For example, 40000 characters become Substring(7232),
			// which is the last 32768.
			text = text.Substring(text.Length - MAX_SEND_LENGTH);
		}

		var request = NetCommand.REQ_API_DEBUG_SEND_APP_LOG.ToRequest() as ReqApiDebugSendAppLog;
		// The text is percent-encoded before it is put in the request field.
		request.log_text = Uri.EscapeDataString(text);

		m_bSending = true;
		request.ConnectToServer((NetResponse res) =>
		{
			m_bSending = false;
			if (res.IsError)
			{
				// On an error the send file is kept, so a later call can try again. Here true
				// means failure.
				didEnd(true);
				return;
			}

			// The file is deleted only after the server has accepted it.
			File.Delete(SendFilePath);
			didEnd(false);
		});
	}

	/// <summary>
	/// アプリ終了時. 書きかけのログを閉じる(ファイルは残す).
	/// </summary>
	public void Dispose()
	{
		// The file is left on disk, so the next LogBegin treats this run as unfinished and queues
		// it for sending.
		if (m_bLogging)
		{
			WriteLine("==== Dispose");
		}
		Close();
	}

	void WriteLine(string message)
	{
		try
		{
			// Each line gets a time-of-day prefix and is flushed at once, so the file survives a
			// crash.
			m_writer.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
			m_writer.Flush();
		}
		catch (Exception)
		{
			// 書けなくなったら以後は記録しない
			Close();
		}
	}

	void Close()
	{
		// The flag is cleared before disposing, so nothing writes through a writer that is
		// closing.
		m_bLogging = false;
		if (m_writer != null)
		{
			try
			{
				m_writer.Dispose();
			}
			catch (IOException)
			{
			}
			m_writer = null;
		}
	}

	#endregion
}
