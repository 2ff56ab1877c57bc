/*
 * Caches the latest server result objects by class code and by command, and spreads each new one
 * to what is already held and to the player's models. Update stores the result list and offers
 * each RO to the cached ROs and their array members. It then passes each RO to the login data, the
 * tutorial and MyUser through reflected UpdateFrom methods, and finally sends change events.
 * ClearAll keeps LastResultBase and NextTimes.
 */
using System.Collections.Generic;
using System.Reflection;

namespace PELDETRO.Net
{
	/// <summary>
	/// サーバー通信キャッシュ
	/// 
	/// 受信したROを種類(ServerClassCode)毎とコマンド毎に保持し、自分のデータ(MyUserInfo)へ反映する
	/// </summary>
	public class NetCaches
	{
		readonly Dictionary<ServerClassCode, IMsgPack> m_objects = new Dictionary<ServerClassCode, IMsgPack>();
		readonly Dictionary<NetCommand, List<KeyValuePair<ServerClassCode, IMsgPack>>> m_commandResults = new Dictionary<NetCommand, List<KeyValuePair<ServerClassCode, IMsgPack>>>();

		/// <summary>最後に受信した結果コード(プレイヤーID、セッションID)</summary>
		public RocResultCode LastResultBase { get; private set; }

		/// <summary>コマンド毎の次回更新時刻(日付変更, サーバー時刻): ReqApiBase.IsDailyReset が読む。ClearAll でも残す</summary>
		internal readonly Dictionary<NetCommand, ulong> NextTimes = new Dictionary<NetCommand, ulong>();

		/// <summary>種類毎の最新RO(無ければ null)</summary>
		public IMsgPack this[ServerClassCode code] {
			get {
				IMsgPack ro;
				return m_objects.TryGetValue(code, out ro) ? ro : null;
			}
		}

		/// <summary>コマンドの最新の結果(無ければ null)</summary>
		public List<KeyValuePair<ServerClassCode, IMsgPack>> this[NetCommand command] {
			get {
				List<KeyValuePair<ServerClassCode, IMsgPack>> results;
				return m_commandResults.TryGetValue(command, out results) ? results : null;
			}
		}

		public bool IsExist(ServerClassCode code)
		{
			return m_objects.ContainsKey(code);
		}

		public void Update(NetCommand command, RocResultCode resultBase, List<KeyValuePair<ServerClassCode, IMsgPack>> results)
		{
			// A null result code keeps the previous one; null results change nothing else and send
			// no events.
			if (resultBase != null) {
				LastResultBase = resultBase;
			}
			if (results == null) {
				return;
			}
			// Stored as a copy, so Clear trimming it leaves the caller's list alone.
			m_commandResults[command] = new List<KeyValuePair<ServerClassCode, IMsgPack>>(results);
			foreach (var i in results) {
				// 保持中の他のROへ反映(購入で一覧の残り回数が変わる等)。受け取らないROはその中の一覧の各ROへ。プレイヤー情報は UpdateModels で MyUserInfo へ
				foreach (var cached in new List<IMsgPack>(m_objects.Values)) {
					// Earlier ROs of the same batch are already cached, so with results [A, B], B
					// is offered to A but A is not offered to B; an RO that replaces an older one
					// of its code still updates that older one first.
					if (cached != i.Value && !(cached is RocPlayerSync) && !(cached is RocPlayerAsync) && !Apply(cached, command, i.Value)) {
						ApplyToItems(cached, command, i.Value);
					}
				}
				m_objects[i.Key] = i.Value;
			}
			UpdateModels(command, results);
			// 受信したROの変更通知(RocPlayerSync はコマンド毎に UpdateFromCommand が送る)
			foreach (var i in results) {
				var ro = i.Value as ISendChangeEvent;
				// Sent only after every RO is stored and the models are updated.
				if (ro != null && !(i.Value is RocPlayerSync)) {
					ro.SendChangeEvent();
				}
			}
		}

		public void Clear(ServerClassCode code)
		{
			m_objects.Remove(code);
			foreach (var results in m_commandResults.Values) {
				// Command entries stay in place, possibly empty.
				results.RemoveAll(i => i.Key == code);
			}
		}

		/// <summary>ROを全て破棄(セッションの LastResultBase は残す)</summary>
		public void ClearAll()
		{
			m_objects.Clear();
			m_commandResults.Clear();
		}

		#region MyUserInfo/TutorialManagerへの反映
		/// <summary>
		/// LoginData(保存まで)、TutorialManager と MyUserInfo の UpdateFrom(RO) へ。MyUserInfo に無いROは Static/Dynamic/CardList/ItemList の UpdateFrom へ。
		/// プレイヤー情報(Sync/Async)が揃うまではそれ以外を MyUserInfo に反映しない
		/// </summary>
		static void UpdateModels(NetCommand command, List<KeyValuePair<ServerClassCode, IMsgPack>> results)
		{
			var app = YTSApp.SharedInstance;
			if (app == null || app.MyUser == null) {
				return;
			}
			var user = app.MyUser;
			foreach (var i in results) {
				// ログイン・アカウント系のROは端末のログイン情報(LoginData)へ反映して保存する
				if (app.LocalData != null && Apply(app.LocalData.Login, command, i.Value)) {
					app.LocalData.WriteToFile();
					continue;
				}
				if (app.Tutorial != null) {
					Apply(app.Tutorial, command, i.Value);
				}
				bool isPlayer = i.Value is RocPlayerSync || i.Value is RocPlayerAsync;
				// Until Static and Dynamic exist, other ROs are skipped; e.g. a card RO placed
				// before the player ROs in the same batch never reaches MyUser in that pass.
				if (!isPlayer && (user.Info.Static == null || user.Info.Dynamic == null)) {
					continue;
				}
				// The parts are tried only when MyUser itself has no matching UpdateFrom.
				if (Apply(user, command, i.Value)) {
					continue;
				}
				foreach (object part in new object[] { user.Info.Static, user.Info.Dynamic, user.CardList, user.ItemList }) {
					Apply(part, command, i.Value);
				}
			}
			if (user.Info.Static != null) {
				user.UpdateFromCommand(command);
			}
		}

		/// <summary>target が持つROの一覧(IMsgPack[] のプロパティ)の各ROへ反映する</summary>
		static void ApplyToItems(object target, NetCommand command, IMsgPack ro)
		{
			foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				// Array covariance lets a property typed as an array of a concrete RO class match;
				// indexers are skipped.
				var items = typeof(IMsgPack[]).IsAssignableFrom(p.PropertyType) && p.GetIndexParameters().Length == 0 ? p.GetValue(target, null) as IMsgPack[] : null;
				if (items != null) {
					foreach (var item in items) {
						if (item != null) Apply(item, command, ro);
					}
				}
			}
		}

		/// <summary>target の UpdateFrom(RO) か UpdateFrom(NetCommand, RO) を呼ぶ</summary>
		static bool Apply(object target, NetCommand command, IMsgPack ro)
		{
			try {
				return ApplyInternal(target, command, ro);
			}
			catch (TargetInvocationException e) {
				// Rethrows the exception raised inside UpdateFrom with its own stack trace, in
				// place of the reflection wrapper.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static bool ApplyInternal(object target, NetCommand command, IMsgPack ro)
		{
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
				if (m.Name != "UpdateFrom") {
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				// The parameter type must equal the RO's runtime type exactly; a base class or
				// interface parameter does not match.
				if (ps.Length == 1 && ps[0].ParameterType == ro.GetType()) {
					m.Invoke(target, new object[] { ro });
					return true;
				}
				if (ps.Length == 2 && ps[0].ParameterType == typeof(NetCommand) && ps[1].ParameterType == ro.GetType()) {
					m.Invoke(target, new object[] { command, ro });
					return true;
				}
			}
			// Returns false when no overload fits, which lets callers fall back to other targets.
			return false;
		}
		#endregion
	}
}
