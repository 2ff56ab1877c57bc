namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_card_protect_flg". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetCardProtectFlg : ReqApiBase
	{
		public ReqApiGetCardProtectFlg()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_card_protect_flg"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
