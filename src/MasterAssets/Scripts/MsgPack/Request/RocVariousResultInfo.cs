/*
 * Parses one ranking result: result type, rank, and three general values whose meaning depends on
 * the type.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 各種ランキング結果
	/// </summary>
	public class RocVariousResultInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>結果の種類(AnnounceResultType)</summary>
		public int VariousResultType { get; protected set; }
		/// <summary>順位</summary>
		public int Ranking { get; protected set; }
		/// <summary>値0(開始時刻/リーグレベル)</summary>
		public int Value00 { get; protected set; }
		/// <summary>値1(終了時刻/シーズン)</summary>
		public int Value01 { get; protected set; }
		/// <summary>値2(前回順位)</summary>
		public int Value02 { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.VariousResultType = Convert.ToInt32(obj[1]);
			this.Ranking = Convert.ToInt32(obj[2]);
			// As the field docs show, Value00 and Value01 each have two readings (start/end time,
			// or league level/season). Read them by VariousResultType.
			this.Value00 = Convert.ToInt32(obj[3]);
			this.Value01 = Convert.ToInt32(obj[4]);
			this.Value02 = Convert.ToInt32(obj[5]);
		}

		#endregion
	}
}
