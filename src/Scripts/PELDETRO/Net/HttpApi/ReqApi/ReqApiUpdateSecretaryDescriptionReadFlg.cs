/*
 * Builds the update_secretary_description_read_flg request, which carries one 64-bit unsigned
 * value. IsValid accepts the full ulong range. ToPostData writes the value in decimal. Pack and
 * Unpack handle it after the base values.
 */
namespace PELDETRO.Net
{
	public class ReqApiUpdateSecretaryDescriptionReadFlg : ReqApiBase
	{

		public ReqApiUpdateSecretaryDescriptionReadFlg() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "update_secretary_description_read_flg"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public ulong secretary_description_read_flg { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// The range is 0 through UInt64.MaxValue, which covers every possible ulong, so only
			// the checks inside IsValid_ulong can reject the value.
			if( IsValid_ulong( secretary_description_read_flg, true, 0, System.UInt64.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// The value is written in decimal, so UInt64.MaxValue appears as
			// "18446744073709551615".
			result.Append("secretary_description_read_flg=" + secretary_description_read_flg);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(secretary_description_read_flg);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Convert.ToUInt64 throws OverflowException for negative inputs and for values above
			// UInt64.MaxValue, so a slot that holds -1 makes Unpack fail.
			this.secretary_description_read_flg = System.Convert.ToUInt64( obj[count++] );
		}
		#endregion
	}
}
