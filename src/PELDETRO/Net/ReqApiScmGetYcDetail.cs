using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiScmGetYcDetail : ReqApiBase
	{
		public ReqApiScmGetYcDetail() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "scm_get_yc_detail";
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
				var ret = true;
				return ret;
			}
		}
	}
}
