namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_box_gacha_info". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetBoxGachaInfo : ReqApiBase
	{
		public ReqApiGetBoxGachaInfo()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_box_gacha_info"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
