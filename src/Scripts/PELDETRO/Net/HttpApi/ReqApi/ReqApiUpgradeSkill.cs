/*
 * Builds the upgrade_skill request from three ints: the card index, a target card index and a
 * skill id. IsValid checks each of them with unrestricted int bounds after the base checks.
 * ToPostData, Pack and Unpack all use the same field order. That shared order lets an unpacked
 * request rebuild the same values that were packed.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// スキル激励を行った際に送信するapi。
	/// </summary>
	public class ReqApiUpgradeSkill : ReqApiBase
	{

		public ReqApiUpgradeSkill() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "upgrade_skill"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int card_index { get; set; }
		public int target_card_index { get; set; }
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
			if( IsValid_int( target_card_index, true, int.MinValue, int.MaxValue ) == false) { return false; }
			// Each bound pair covers all int values. The card indexes and the skill id can still
			// fail only through the base checks or the checks inside IsValid_int.
			if( IsValid_int( skill_id, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// With card_index 1, target_card_index 9 and skill_id 5, the fields add
			// "card_index=1&target_card_index=9&skill_id=5" after the optional separator.
			result.Append("card_index=" + card_index);
			result.Append("&target_card_index=" + target_card_index);
			result.Append("&skill_id=" + skill_id);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			// The three values follow the base values in the order card_index, target_card_index,
			// skill_id. Unpack relies on these exact positions.
			list.Add(card_index);
			list.Add(target_card_index);
			list.Add(skill_id);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Each Convert.ToInt32 reads one slot and moves count forward. A slot with a value
			// outside the int range throws OverflowException before any later field is set.
			this.card_index = System.Convert.ToInt32( obj[count++] );
			this.target_card_index = System.Convert.ToInt32( obj[count++] );
			this.skill_id = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
