/*
 * Parses the work-result entry: the result type, plus the top cards' ids and levels as two arrays.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ロイヤルマム勤務結果
	/// </summary>
	public class RocVariousResultInfoOt : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>結果の種類(AnnounceResultType)</summary>
		public int VariousResultType { get; protected set; }
		/// <summary>上位のカードID</summary>
		public ulong[] CardId { get; protected set; }
		/// <summary>上位のカードレベル</summary>
		public int[] CardLevel { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.VariousResultType = Convert.ToInt32(obj[1]);
			// Card ids are parsed as ulong, while levels are parsed as int.
			this.CardId = MsgPackHelper.ParseToPrimitiveArray<ulong>(obj[2] as object[]);
			this.CardLevel = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
		}

		#endregion
	}
}
