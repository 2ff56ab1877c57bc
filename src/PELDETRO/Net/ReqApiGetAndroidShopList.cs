namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_android_shop_list". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetAndroidShopList : ReqApiBase
	{
		public ReqApiGetAndroidShopList()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_android_shop_list"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
