/*
 * Defines the shared request contract and the send path for every API. Subclasses supply ApiName,
 * IsSync and IsSecure, and extend IsValid, ToPostData, Pack and Unpack after calling the base, so
 * Command and the player and session fields come first. The daily-reset checks compare server time
 * with per-command next-reset times kept in the network cache.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// APIリクエストの基底
	/// 
	/// 各APIは ApiName/IsSync/IsSecure と送信パラメータ(ToPostData, Pack/Unpack, IsValid)を持つ
	/// </summary>
	public abstract class ReqApiBase
	{
		// 日付変更はJST 0:00
		const ulong JST_OFFSET = 9 * 60 * 60;
		const ulong ONE_DAY = 24 * 60 * 60;

		/// <summary>コマンド(NetCommandExtension.ToRequest で設定)</summary>
		public NetCommand Command { get; internal set; }

		public abstract string ApiName { get; }
		public abstract bool IsSync { get; }
		public abstract bool IsSecure { get; }

		#region 日付変更
		/// <summary>前回の通信成功から日付が変わったか</summary>
		public bool IsDailyReset {
			get {
				ulong next;
				var times = NextTimes;
				// True when there is no cache, when no time is recorded for this Command, or when
				// server time has reached the recorded time; UpdateNextTime is what records it.
				return times == null || !times.TryGetValue(Command, out next) || NowTime >= next;
			}
		}

		/// <summary>応援ポイントの使用回数が日付変更で戻っているか(最後に使った日が今日より前)</summary>
		public bool IsDailyResetCheerPoint {
			get {
				var app = YTSApp.SharedInstance;
				var sync = (app != null && app.MyUser != null) ? app.MyUser.Info.Static : null;
				return sync == null || sync.LastCheerPointUseDay < DayStart(NowTime);
			}
		}

		/// <summary>通信成功時に次回更新時刻(次の日付変更)を記録</summary>
		public void UpdateNextTime()
		{
			var times = NextTimes;
			if (times != null) {
				// The next reset is the start of the following JST day: NowTime 100000 gives
				// DayStart 54000, so 140400 is stored.
				times[Command] = DayStart(NowTime) + ONE_DAY;
			}
		}

		/// <summary>コマンド毎の次回更新時刻(サーバー時刻): 通信キャッシュが持つ</summary>
		static Dictionary<NetCommand, ulong> NextTimes {
			get {
				var net = YTSNetManager.SharedInstance;
				return (net != null && net.NetCaches != null) ? net.NetCaches.NextTimes : null;
			}
		}

		static ulong NowTime {
			get {
				var net = YTSNetManager.SharedInstance;
				return net != null ? net.ServerTime : (ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			}
		}

		static ulong DayStart(ulong unixTime)
		{
			// Shifts into JST, floors to a whole day, then shifts back: 100000 + 32400 = 132400,
			// floored to 86400, minus 32400 gives 54000.
			return (unixTime + JST_OFFSET) / ONE_DAY * ONE_DAY - JST_OFFSET;
		}
		#endregion

		#region パラメータ
		public virtual bool IsValid()
		{
			return !string.IsNullOrEmpty(ApiName) && Enum.IsDefined(typeof(NetCommand), Command);
		}

		/// <summary>全APIで送る項目: player_id(確定していなければ前回の応答のID) と session_id(前回の応答の NewSessionId)</summary>
		public virtual string ToPostData()
		{
			int playerId = 0, sessionId = 0;
			var net = YTSNetManager.SharedInstance;
			RocResultCode last = (net != null && net.NetCaches != null) ? net.NetCaches.LastResultBase : null;
			// Both ids come from the last cached response and stay 0 when there is none.
			if (last != null) {
				playerId = last.PlayerId;
				sessionId = last.NewSessionId;
			}
			var app = YTSApp.SharedInstance;
			// A fixed player id overrides the cached one; the result reads like
			// player_id=12&session_id=34.
			if (app != null && app.MyUser != null && app.MyUser.IsFixedPlayerId) {
				playerId = app.MyUser.Info.Static.PlayerId;
			}
			return new StringBuilder().Append("player_id=").Append(playerId).Append("&session_id=").Append(sessionId).ToString();
		}

		public virtual object[] Pack()
		{
			// Command is element 0. Subclasses append their fields after it, and Unpack must
			// consume them in the same order, advancing count past each element it reads.
			return new object[] { (int)Command };
		}

		public virtual void Unpack(object[] obj, ref int count)
		{
			Command = (NetCommand)Convert.ToInt32(obj[count++]);
		}

		protected bool IsValid_int(int value, bool isRequired, int min, int max)
		{
			// An optional value always passes; a required one must lie within min..max inclusive.
			return !isRequired || (min <= value && value <= max);
		}

		protected bool IsValid_ulong(ulong value, bool isRequired, ulong min, ulong max)
		{
			return !isRequired || (min <= value && value <= max);
		}

		protected bool IsValid_string(string value, bool isRequired)
		{
			return !isRequired || value != null;
		}
		#endregion
	}

	public static class ReqApiBaseExtension
	{
		/// <summary>
		/// サーバーへ送信。パラメータが不正なら送らずに通信エラーとして終える
		/// </summary>
		public static NetRequest ConnectToServer(this ReqApiBase api, Action<NetResponse> didEnd = null)
		{
			var request = new NetRequest();
			var net = YTSNetManager.SharedInstance;
			bool isValid = request.PrepareConnect(api, didEnd);
			if (net == null) {
				// 通信管理が無い(終了中など) : 送らずに接続エラー
				request.End(request.ReceiveResultFromHttps(null));
			}
			else if (isValid) {
				net.Connect(request);
			}
			else {
				UnityEngine.Debug.LogError("[ReqApiBase] invalid parameter : " + (api != null ? api.ApiName : "null"));
				// An invalid request is never sent: it goes to DidEndConnectHttps with a null
				// response and a callback that ends it the same way as the branch with no manager.
				net.DidEndConnectHttps(request, null, () => request.End(request.ReceiveResultFromHttps(null)));
			}
			return request;
		}
	}
}
