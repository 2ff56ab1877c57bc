namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_owner_vs_info". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetOwnerVsInfo : ReqApiBase
	{
		public ReqApiGetOwnerVsInfo()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_owner_vs_info"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
