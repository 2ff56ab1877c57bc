namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_apple_shop_list". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetAppleShopList : ReqApiBase
	{
		public ReqApiGetAppleShopList()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_apple_shop_list"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
