/*
 * Holds one card's place in a tutorial formation, read by position from an object array. Unlike
 * the responses here, it has no class code at index 0.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// チュートリアルの派閥編成(カード毎)
	/// </summary>
	public class RocTutorialOrderedCard : IMsgPack
	{
		/// <summary>カード</summary>
		public int CardIndex { get; protected set; }
		/// <summary>守備位置</summary>
		public int PositionId { get; protected set; }
		/// <summary>打順</summary>
		public int NumBattingOrder { get; protected set; }
		/// <summary>固定フラグ</summary>
		public int IsLocked { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// Reads card, position, batting order and lock flag from indexes 0 to 3. Convert.ToInt32
		/// turns a null element into 0.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.CardIndex = Convert.ToInt32(obj[0]);
			this.PositionId = Convert.ToInt32(obj[1]);
			this.NumBattingOrder = Convert.ToInt32(obj[2]);
			this.IsLocked = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
