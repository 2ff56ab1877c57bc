
/*
 * Declares a request with no fields of its own, so validation, post data and packing are inherited
 * unchanged from ReqApiBase.
 */
namespace PELDETRO.Net
{
	public class ReqApiCacheUpdatePlayerItem : ReqApiBase
	{
		#region Static Fields
		#endregion

		#region Constructor
		public ReqApiCacheUpdatePlayerItem() : base()
		{
		}
		#endregion


		#region Essential Members of Base Class
		/// <summary>
		/// Only this name sets the request apart from its base.
		/// </summary>
		public override string ApiName
		{
			get
			{
				return	"cache_update_player_item";
			}
		}
		public override bool IsSync
		{
			get
			{
				return	false;
			}
		}
		public override bool IsSecure
		{
			get
			{
				return	false;
			}
		}
		#endregion
	}
}
