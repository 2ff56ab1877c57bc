/*
 * Names the "step_gacha_get_info" request, flagged not secure and not sync, which has no fields of
 * its own beyond those of ReqApiBase.
 */
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiStepGachaGetInfo : ReqApiBase
	{
		public ReqApiStepGachaGetInfo() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "step_gacha_get_info";
			}
		}
		public override bool IsSync
		{
			get
			{
				return false;
			}
		}
		public override bool IsSecure
		{
			get
			{
				return false;
			}
		}
	}
}
