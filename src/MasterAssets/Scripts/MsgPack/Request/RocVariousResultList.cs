/*
 * Parses the list of results: an unread flag, the ranking results, and an optional work-result
 * entry built by RocVariousResultInfoOt.Parse.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 各種結果一覧
	/// </summary>
	public class RocVariousResultList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>未確認の結果があるか</summary>
		public int VariousResultFlg { get; protected set; }
		/// <summary>ランキング結果</summary>
		public RocVariousResultInfo[] RocVariousResultInfo { get; protected set; }
		/// <summary>ロイヤルマム勤務結果(無ければnull)</summary>
		public RocVariousResultInfoOt RocVariousResultInfoOt { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.VariousResultFlg = Convert.ToInt32(obj[1]);
			this.RocVariousResultInfo = MsgPackHelper.ParseArrayList<RocVariousResultInfo>(obj[2] as object[]);
			// A null element leaves the property null. A non-null element that is not an array
			// becomes null through "as", and the nested Parse then throws ArgumentNullException.
			if (obj[3] != null) {
				this.RocVariousResultInfoOt = new RocVariousResultInfoOt();
				this.RocVariousResultInfoOt.Parse(obj[3] as object[]);
			}
		}

		#endregion
	}
}
