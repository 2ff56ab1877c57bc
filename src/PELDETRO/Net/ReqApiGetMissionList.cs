namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_mission_list". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetMissionList : ReqApiBase
	{
		public ReqApiGetMissionList()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_mission_list"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
