/*
 * Parses the league assignment reply into six integers read by position. They are a class code,
 * the number of previously played leagues, the previous and current league ids, and the previous
 * and current league classes.
 */
using System;

namespace PELDETRO.Net
{
	public class RocPennantId : IMsgPack
	{
		#region Properties
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set;}
		/// <summary>
		/// 前回プレイしたリーグの数
		/// </summary>
		public int PennantNum { get; protected set;}
		/// <summary>
		/// 前回プレイしたリーグのID
		/// </summary>
		public int PennantIdBefore { get; protected set;}
		/// <summary>
		/// 今回プレイするリーグのID
		/// </summary>
		public int PennantIdNow { get; protected set;}
		/// <summary>
		/// 前回プレイしたリーグのクラス
		/// </summary>
		public int PennantClassBefore { get; protected set;}
		/// <summary>
		/// 今回プレイするリーグのクラス
		/// </summary>
		public int PennantClassNow { get; protected set;}
		#endregion


		#region Methods

		/// <summary>
		/// 解析処理メソッド
		/// </summary>
		/// <exception cref="System.ArgumentNullException">必須パラメータがnullの場合に呼ばれる例外です。</exception>
		/// <param name="obj">格納データ</param>
		public void Parse( object[] obj )
		{
			// A null array throws. The array needs at least six entries, and each Before value
			// must precede its Now value.
			if (obj == null) {
				throw new System.ArgumentNullException();
			}
			int i = 0;
			this.ClassCode					= System.Convert.ToInt32(obj[i++]);
			this.PennantNum					= System.Convert.ToInt32(obj[i++]);
			this.PennantIdBefore			= System.Convert.ToInt32(obj[i++]);
			this.PennantIdNow				= System.Convert.ToInt32(obj[i++]);
			this.PennantClassBefore			= System.Convert.ToInt32(obj[i++]);
			this.PennantClassNow			= System.Convert.ToInt32(obj[i++]);
		}

		#endregion
	}
}
