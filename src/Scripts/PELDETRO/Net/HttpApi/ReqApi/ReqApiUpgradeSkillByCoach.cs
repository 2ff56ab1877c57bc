/*
 * Builds the upgrade_skill_by_coach request from four ints: the card index, an item index, an item
 * count and a skill id. IsValid checks each of them after the base checks. The four values keep
 * one order across the post data, Pack and Unpack.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// アイテムを使ったスキル激励送信。
	/// </summary>
	public class ReqApiUpgradeSkillByCoach : ReqApiBase
	{

		public ReqApiUpgradeSkillByCoach() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "upgrade_skill_by_coach"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_index { get; set; }
		public int target_item_index { get; set; }
		public int item_count { get; set; }
		public int skill_id { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_int( card_index, true, int.MinValue, int.MaxValue ) == false) { return false; }
			if( IsValid_int( target_item_index, true, int.MinValue, int.MaxValue ) == false) { return false; }
			// The count uses the full int range here too, so zero or negative counts are not
			// excluded by these bounds.
			if( IsValid_int( item_count, true, int.MinValue, int.MaxValue ) == false) { return false; }
			if( IsValid_int( skill_id, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// With values 2, 6, 1 and 30, the part added after the base output is
			// "card_index=2&target_item_index=6&item_count=1&skill_id=30".
			result.Append("card_index=" + card_index);
			result.Append("&target_item_index=" + target_item_index);
			result.Append("&item_count=" + item_count);
			result.Append("&skill_id=" + skill_id);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			// Pack writes the values in the order card_index, target_item_index, item_count,
			// skill_id. Unpack below must read them in exactly this order.
			list.Add(card_index);
			list.Add(target_item_index);
			list.Add(item_count);
			list.Add(skill_id);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Four slots are read one after another. If one of them fails to convert, the fields
			// before it are already set and the ones after it keep their old values.
			this.card_index = System.Convert.ToInt32( obj[count++] );
			this.target_item_index = System.Convert.ToInt32( obj[count++] );
			this.item_count = System.Convert.ToInt32( obj[count++] );
			this.skill_id = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
