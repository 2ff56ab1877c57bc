/*
 * Builds the use_cheer_point request, which carries one integer item id. IsValid checks the id
 * after the base checks. ToPostData appends it as use_item_id. Pack and Unpack place the id in the
 * slot that follows the base values.
 */
namespace PELDETRO.Net
{
	public class ReqApiUseCheerPoint : ReqApiBase
	{

		public ReqApiUseCheerPoint() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "use_cheer_point"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int use_item_id { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			// The bounds allow every int, so this call rejects an id only through the checks
			// inside IsValid_int.
			if( IsValid_int( use_item_id, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// For example, use_item_id 12 after base output "a=1" gives "a=1&use_item_id=12".
			result.Append("use_item_id=" + use_item_id);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(use_item_id);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			this.use_item_id = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
