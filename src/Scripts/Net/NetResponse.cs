/*
 * Decodes a MsgPack API reply into a result code and a list of parsed result objects, then
 * re-packs them for local storage. A null body means a connect error, and any parse failure is
 * logged and forces a server error. The error properties combine these flags with the server
 * result code. ResultCode falls back to FATAL_ERROR when no result base was read, or when an error
 * was forced over a success code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PELDETRO.Net
{
	/// <summary>
	/// APIの応答 : MsgPack [ resultBase, [ roc, roc, ... ] ]
	/// resultBase は RocResultCode、各 roc は先頭が ServerClassCode の配列
	/// </summary>
	public class NetResponse
	{
		bool m_isForceServerError;

		public NetCommand Command { get; private set; }
		/// <summary>結果コード(ResultCode, PlayerId, TargetPlayerId, NewSessionId)</summary>
		public RocResultCode ResultBase { get; private set; }
		/// <summary>受信したRO(受信順)</summary>
		public List<KeyValuePair<ServerClassCode, IMsgPack>> ResultObjects { get; private set; }
		/// <summary>
		/// 応答を [resultBase, RocServertime, RO, RO, ...] の並び(要素2がAPIの主RO、要素3がその次のRO)で
		/// 再パックした MsgPack データ(ローカル保存用、LocalPennantRoc.GetLocal が読む)
		/// </summary>
		public byte[] ResultObjectBytes { get; private set; }

		public bool IsConnectError { get; private set; }
		public bool IsServerError {
			get { return m_isForceServerError || (ResultBase != null && ResultCode >= ServerResultCode.FAILURE); }
		}
		public bool IsError {
			get { return IsConnectError || IsServerError; }
		}

		public ServerResultCode ResultCode {
			get {
				if (ResultBase == null) {
					return ServerResultCode.FATAL_ERROR;
				}
				var code = ServerResultCodeHelper.ToResult(ResultBase.ResultCode);
				// Example: if ForceServerError ran after a code below FAILURE was parsed,
				// FATAL_ERROR is returned, so IsServerError and ResultCode agree.
				return (m_isForceServerError && code < ServerResultCode.FAILURE) ? ServerResultCode.FATAL_ERROR : code;
			}
		}

		/// <summary>data が null なら接続エラー、解析できなければサーバーエラー</summary>
		public NetResponse(NetCommand command, byte[] data)
		{
			Command = command;
			ResultObjects = new List<KeyValuePair<ServerClassCode, IMsgPack>>();
			if (data == null) {
				IsConnectError = true;
				return;
			}
			try {
				object[] top = MsgPackHelper.Unpack(data);
				var resultBase = new RocResultCode();
				resultBase.Parse(top[0] as object[]);
				ResultBase = resultBase;
				// Slot 1 is kept for the server time roc; if none arrives, it stays null in the
				// re-packed data.
				var saved = new List<object> { top[0], null };
				foreach (object[] roc in (object[])top[1]) {
					var code = (ServerClassCode)Convert.ToInt32(roc[0]);
					IMsgPack ro = code.CreateInstance();
					if (ro == null) {
						// Class codes that CreateInstance cannot build are skipped, so they appear
						// neither in ResultObjects nor in the saved bytes.
						continue;
					}
					ro.Parse(roc);
					ResultObjects.Add(new KeyValuePair<ServerClassCode, IMsgPack>(code, ro));
					if (code == ServerClassCode.RocServertime) {
						saved[1] = roc;
					} else {
						saved.Add(roc);
					}
				}
				ResultObjectBytes = new MsgPack.BoxingPacker().Pack(ToPackable(saved.ToArray()));
			}
			catch (Exception e) {
				Debug.LogError("[NetResponse] " + command + " : invalid data\n" + e.Message);
				ForceServerError();
			}
		}

		/// <summary>
		/// 受信した文字列(byte[])を文字列に戻して再パックできる形にする
		/// (BoxingPacker は byte[] を数値の配列として書くため)
		/// </summary>
		static object ToPackable(object o)
		{
			var bytes = o as byte[];
			if (bytes != null) {
				return System.Text.Encoding.UTF8.GetString(bytes);
			}
			var array = o as object[];
			// Recurses through nested arrays; every other value passes through unchanged.
			return array == null ? o : Array.ConvertAll(array, ToPackable);
		}

		public void ForceServerError()
		{
			m_isForceServerError = true;
		}
	}
}
