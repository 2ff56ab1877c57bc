/*
 * Builds the use_item request from an item index and an item count. IsValid checks both ints after
 * the base checks. ToPostData writes item_index and then item_count. Pack and Unpack keep that
 * same order after the base values.
 */
namespace PELDETRO.Net
{
	public class ReqApiUseItem : ReqApiBase
	{

		public ReqApiUseItem() : base()
		{
		}

		// ◆◇◆ プロパティ ◆◇◆
		public override string ApiName { get { return "use_item"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }

		// ◆◇◆ メンバー ◆◇◆
		// ・variables
		#region Variables
		public int item_index { get; set; }
		public int item_count { get; set; }
		#endregion

		// ・Builder
		#region Builder
		#endregion

		// ・functions

		#region Functions


		public override bool IsValid()
		{
			if( base.IsValid() == false) { return false; }
			if( IsValid_int( item_index, true, int.MinValue, int.MaxValue ) == false) { return false; }
			// The count has no lower bound other than int.MinValue, so a count of zero or below is
			// not ruled out by these bounds.
			if( IsValid_int( item_count, true, int.MinValue, int.MaxValue ) == false) { return false; }
			return true;
		}

		public override string ToPostData()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			result.Append(base.ToPostData());
			if( result.Length > 0){ result.Append("&"); }
			// With item_index 3 and item_count 2 after base output "a=1", the body is
			// "a=1&item_index=3&item_count=2".
			result.Append("item_index=" + item_index);
			result.Append("&item_count=" + item_count);
			return result.ToString();
		}


		public override object[] Pack()
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			list.AddRange( base.Pack() );
			list.Add(item_index);
			list.Add(item_count);
			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// The index is read first and the count second, which mirrors Pack. count moves
			// forward once for each field.
			this.item_index = System.Convert.ToInt32( obj[count++] );
			this.item_count = System.Convert.ToInt32( obj[count++] );
		}
		#endregion
	}
}
