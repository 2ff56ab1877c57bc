namespace PELDETRO.Net
{
	/// <summary>
	/// Request for "get_ability_explosion_history". It declares no fields of its own.
	/// </summary>
	public class ReqApiGetAbilityExplosionHistory : ReqApiBase
	{
		public ReqApiGetAbilityExplosionHistory()
		{
		}
		
		/// <summary> API名を返します。 </summary>
		public override string ApiName { get { return "get_ability_explosion_history"; } }
		
		/// <summary> SYNCならtrueを返します。 </summary>
		public override bool IsSync { get { return false; } }
		
		/// <summary> SECUREならtrueを返します。 </summary>
		public override bool IsSecure { get { return false; } }
	}
}
