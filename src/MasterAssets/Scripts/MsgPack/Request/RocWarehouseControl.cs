/*
 * Parses the result of moving cards into or out of the warehouse: the moved card indexes, the
 * direction, and both card counts afterwards.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// 倉庫の出し入れ
	/// </summary>
	public class RocWarehouseControl : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>出し入れしたカード</summary>
		public int[] ControlCardList { get; protected set; }
		/// <summary>1:倉庫へ入れた 0:出した</summary>
		public int State { get; protected set; }
		/// <summary>所持カード数</summary>
		public int NowNumCard { get; protected set; }
		/// <summary>倉庫のカード数</summary>
		public int NowNumPutCard { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// The moved cards are int indexes only, parsed as a primitive array.
			this.ControlCardList = MsgPackHelper.ParseToPrimitiveArray<int>(obj[1] as object[]);
			// The direction follows the property doc: 1 means put in, 0 means taken out.
			this.State = Convert.ToInt32(obj[2]);
			this.NowNumCard = Convert.ToInt32(obj[3]);
			this.NowNumPutCard = Convert.ToInt32(obj[4]);
		}

		#endregion
	}
}
