/*
 * Names the "sns_get_info" request, not secure and not sync, which adds no fields beyond those of
 * ReqApiBase.
 */
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiSnsGetInfo : ReqApiBase
	{
		public ReqApiSnsGetInfo() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "sns_get_info";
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
