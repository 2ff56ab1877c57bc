/*
 * Builds the update_order request from a set of player cards. SetParam or SetParamForCopy fills
 * order with a JSON-style array of per-card objects and sets order_id from a source-type index.
 * Both of them also write the static TargetSourceType, which every instance shares. ToPostData
 * sends order and order_id as two form fields. Pack and Unpack keep them in that same order after
 * the base values.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// オーダー情報送信。
	/// </summary>
	public class ReqApiUpdateOrder : ReqApiBase
	{
		/// <summary>
		/// 変更対象のオーダータイプを取得/設定。
		/// </summary>
		public static TeamSet.SetSourceType TargetSourceType;

		public ReqApiUpdateOrder() : base()
		{
		}


		/// <summary>
		/// キャラクター情報を、適用等により再設定したい場合呼び出す。
		/// 呼んだだけでは、キャラクター情報を再設定はしません。
		/// </summary>
		public void SetParam(TeamSet.SetSourceType sourceType, OwnPlayerCard[] cardList)
		{
			// TargetSourceType is static, so this overwrites the value that every
			// ReqApiUpdateOrder instance sees. The call made most recently wins.
			TargetSourceType = sourceType;
			int sourceIndex = sourceType.ToSourceIndex();
			this.order_id = sourceIndex;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("[ ");
			// Cards whose IsChanged is false are left out. If none have changed, the builder holds
			// only "[ ".
			foreach ( var card in cardList )
			{
				// 変更があったカードのみセットする
				if ( card.IsChanged )
				{
					sb.Append(GetJSON(card));
				}
			}
			string strOrder = sb.ToString();
			// Every entry from GetJSON ends in "},", and removing the last character drops the
			// final comma. With two cards "[ {…},{…}," becomes "[ {…},{…}" and then "[ {…},{…} ]".
			// With no cards, "[ " becomes "[", which gives "[ ]".
			strOrder = strOrder.Substring(0, strOrder.Length-1);	// マッチング側のBug回避
			this.order = strOrder + " ]";
		}
		/// <summary>
		/// Writes idx, pos, bo and lock from the card's current values. Position is cast to int and
		/// lock is written as 1 or 0. The trailing comma is there on purpose, because the callers
		/// strip it after the last entry.
		/// </summary>
		private static string GetJSON(PELDETRO.OwnPlayerCard card)
		{
			return "{"
				+ "\"idx\":" + card.Index + ","
				+ "\"pos\":" + (int)card.Position + ","
				+ "\"bo\":" + card.BattingOrder + ","
				+ "\"lock\":" + (card.IsPosLock ? 1 : 0)
				+ "},"
				;
		}

		/// <summary>
		/// キャラクター情報 を、別オーダー情報 への設定用にコピーする。
		/// </summary>
		/// <param name="srcSourceType">コピー元</param>
		/// <param name="destSourceType">コピー先</param>
		/// <param name="cardList">コピー対象</param>
		public void SetParamForCopy(TeamSet.SetSourceType srcSourceType, TeamSet.SetSourceType destSourceType, PELDETRO.OwnPlayerCard[] cardList)
		{
			// The destination type is what gets stored, both in the static TargetSourceType and in
			// order_id. The source index is used only to read each card's values.
			TargetSourceType = destSourceType;
			int srcSourceIndex = srcSourceType.ToSourceIndex();
			int destSourceIndex = destSourceType.ToSourceIndex();
			this.order_id = destSourceIndex;

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("[ ");
			foreach ( var card in cardList )
			{
				// 変更があったカードのみ送る
				if ( card.IsEqualOf(srcSourceIndex, destSourceIndex) == false )
				{
					sb.Append(GetJSON(srcSourceIndex, card));
					// This changes the card that was passed in, and it happens while the JSON is
					// being built. After the loop, every card that was sent has its SetSourceIndex
					// set to the destination index, even before the request has been sent.
					card.SetSourceIndex = destSourceIndex;
				}
			}
			string strOrder = sb.ToString();
			strOrder = strOrder.Substring(0, strOrder.Length-1);	// マッチング側のBug回避
			this.order = strOrder + " ]";
		}
		/// <summary>
		/// Same layout as the other GetJSON, including the trailing comma, but position, batting
		/// order and lock are read through the accessors for the given source index instead of from
		/// the current values.
		/// </summary>
		private static string GetJSON(int setSourceIndex, PELDETRO.OwnPlayerCard card)
		{
			return "{"
				+ "\"idx\":" + card.Index + ","
				+ "\"pos\":" + (int)card.GetPositionOf(setSourceIndex) + ","
				+ "\"bo\":" + card.BattingOrderOf(setSourceIndex) + ","
				+ "\"lock\":" + (card.IsPosLockOf(setSourceIndex) ? 1 : 0)
				+ "},"
				;
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_order"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public string order { get; set; }
		public int order_id { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_string( order, true ) == false) { return false; }
			// order_id is the only field in this class that passes false as the second argument to
			// IsValid_int, while order is checked with true.
			if( IsValid_int( order_id, false, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			result.Append("order=" + order);
			// order goes first and order_id second, with the JSON text appended unchanged, for
			// example "order=[ {…} ]&order_id=2".
			result.Append("&order_id=" + order_id);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );

			// byte型は配列になるので、文字表記にする
			list.Add(order);
			list.Add(order_id);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
	
			this.order = System.Text.Encoding.UTF8.GetString( obj[count++] as byte[] );
			// The reading order matches Pack. The string comes first as UTF-8 bytes and then the
			// int, and each read moves count forward by one.
			this.order_id = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
