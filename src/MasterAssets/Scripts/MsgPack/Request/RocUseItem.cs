/*
 * Parses the result of using an item: which item, how many are left, and how many times it was
 * used today.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// アイテム使用
	/// </summary>
	public class RocUseItem : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>使用したアイテム</summary>
		public int ItemIndex { get; protected set; }
		/// <summary>残り数</summary>
		public int ItemCount { get; protected set; }
		/// <summary>今日の使用回数</summary>
		public int UseCount { get; protected set; }

		#region IMsgPack

		/// <summary>
		/// Elements 1 to 3 are item index, remaining count and use count, in that order.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			this.ItemIndex = Convert.ToInt32(obj[1]);
			this.ItemCount = Convert.ToInt32(obj[2]);
			this.UseCount = Convert.ToInt32(obj[3]);
		}

		#endregion
	}
}
