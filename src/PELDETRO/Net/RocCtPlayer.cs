/*
 * Reads one CT player entry, an NPC flag then a player id, from a positional array. RocPennantInfo
 * builds its CtPlayer list from these.
 */
using System;

namespace PELDETRO.Net
{
	public class RocCtPlayer : IMsgPack
	{
		#region Properties
		/// <summary>
		/// NPC区分
		/// </summary>
		public int NpcFlag { get; protected set;}
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public int PlayerId { get; protected set;}
		#endregion


		#region Methods

		/// <summary>
		/// 解析処理メソッド
		/// </summary>
		/// <exception cref="System.ArgumentNullException">必須パラメータがnullの場合に呼ばれる例外です。</exception>
		/// <param name="obj">格納データ</param>
		public void Parse( object[] obj )
		{
			// A null array throws, and entries after the second are ignored.
			if (obj == null) {
				throw new System.ArgumentNullException();
			}
			int i = 0;
			this.NpcFlag					= System.Convert.ToInt32(obj[i++]);
			this.PlayerId					= System.Convert.ToInt32(obj[i++]);
		}

		#endregion
	}
}
