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
				var ret = false;
				return ret;
			}
		}
		public override bool IsSecure
		{
			get
			{
				var ret = false;
				return ret;
			}
		}
	}
}
