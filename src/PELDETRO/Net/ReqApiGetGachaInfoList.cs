namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_gacha_info_list". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetGachaInfoList : ReqApiBase
	{
		public ReqApiGetGachaInfoList()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_gacha_info_list"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
