/*
 * Builds the update_beginner_guidance_flag request, which carries one integer flag. IsValid
 * applies the base checks and then an int check over the whole int range. ToPostData, Pack and
 * Unpack each put the flag after the base data in a fixed position.
 */
namespace PELDETRO.Net
{
	public class ReqApiUpdateBeginnerGuidanceFlag : ReqApiBase
	{

		public ReqApiUpdateBeginnerGuidanceFlag() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_beginner_guidance_flag"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int beginner_guidance_flag { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// Any int value passes this range, from int.MinValue to int.MaxValue. The bounds
			// restrict nothing here, so whether the flag is accepted depends on the base checks
			// and the second argument.
			if( IsValid_int( beginner_guidance_flag, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			// The "&" separator appears only when base.ToPostData returned something. For example,
			// an empty base with flag 1 gives "beginner_guidance_flag=1".
			if( result.Length > 0){ result.Append("&"); }
			result.Append("beginner_guidance_flag=" + beginner_guidance_flag);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(beginner_guidance_flag);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Pack and Unpack must handle the flag at the same index, directly after the base
			// values. Otherwise this conversion would read a different field.
			this.beginner_guidance_flag = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
