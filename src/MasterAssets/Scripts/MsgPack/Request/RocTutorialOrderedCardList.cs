/*
 * Parses the tutorial formation response: the class code, then nested arrays of formation cards
 * and team colours, each built by MsgPackHelper.ParseArrayList.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// チュートリアルの派閥編成
	/// </summary>
	public class RocTutorialOrderedCardList : IMsgPack
	{
		public int ClassCode { get; protected set; }
		/// <summary>編成したカード</summary>
		public RocTutorialOrderedCard[] CardList { get; protected set; }
		/// <summary>セット毎のチームカラー</summary>
		public RocTeamColorList[] TeamColors { get; protected set; }

		#region IMsgPack

		public void Parse(object[] obj)
		{
			if (obj == null) {
				throw new ArgumentNullException();
			}

			this.ClassCode = Convert.ToInt32(obj[0]);
			// "as object[]" yields null when the element is not an array; that null is passed on
			// unchanged.
			this.CardList = MsgPackHelper.ParseArrayList<RocTutorialOrderedCard>(obj[1] as object[]);
			this.TeamColors = MsgPackHelper.ParseArrayList<RocTeamColorList>(obj[2] as object[]);
		}

		#endregion
	}
}
