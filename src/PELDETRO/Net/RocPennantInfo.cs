/*
 * Parses pennant standings: a class code, then team records, CT players and CS players.
 * MsgPackHelper.ParseArrayList builds each list from its own nested array.
 */
using System;

namespace PELDETRO.Net
{
	public class RocPennantInfo : IMsgPack
	{
		#region Properties
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set;}
		/// <summary>
		/// チーム成績
		/// </summary>
		public RocTeamRecord[] TeamRecord { get; protected set;}
		/// <summary>
		/// CTプレイヤー情報
		/// </summary>
		public RocCtPlayer[] CtPlayer { get; protected set;}
		/// <summary>
		/// CSプレイヤー情報
		/// </summary>
		public RocCsPlayer[] CsPlayer { get; protected set;}
		#endregion


		#region Methods

		/// <summary>
		/// 解析処理メソッド
		/// </summary>
		/// <exception cref="System.ArgumentNullException">必須パラメータがnullの場合に呼ばれる例外です。</exception>
		/// <param name="obj">格納データ</param>
		public void Parse( object[] obj )
		{
			if (obj == null) {
				throw new System.ArgumentNullException();
			}
			// Entries are read by position, so the nested arrays must arrive in this order.
			int i = 0;
			this.ClassCode					= System.Convert.ToInt32(obj[i++]);
			this.TeamRecord					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocTeamRecord>( obj[i++] as object[] );
			this.CtPlayer					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocCtPlayer>( obj[i++] as object[] );
			this.CsPlayer					= MsgPackHelper.ParseArrayList<PELDETRO.Net.RocCsPlayer>( obj[i++] as object[] );
		}

		#endregion
	}
}
