/*
 * Builds the update_birthday request. It sends only the is_under20 value, which IsValid limits to
 * 0 or 1. The value goes into the form data and the packed array after the base content.
 */
namespace PELDETRO.Net
{
	/// <summary>
	/// 誕生日送信。
	/// </summary>
	public class ReqApiUpdateBirthday : ReqApiBase
	{

		public ReqApiUpdateBirthday() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_birthday"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int is_under20 { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// Only 0 and 1 pass this range. A value such as 2 or -1 makes IsValid return false.
			if( IsValid_int( is_under20, true, 0, 1 ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// The int is written in decimal. For example, is_under20 = 1 after base output "x=2"
			// gives "x=2&is_under20=1".
			result.Append("is_under20=" + is_under20);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(is_under20);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The base reads its own slots first, so count already points at this field's slot
			// when the conversion runs.
			this.is_under20 = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
