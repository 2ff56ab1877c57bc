/*
 * Names the "scm_get_yc_detail" request, flagged secure and not sync, which adds no fields to
 * those ReqApiBase supplies.
 */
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
				return false;
			}
		}
		public override bool IsSecure
		{
			get
			{
				return true;
			}
		}
	}
}
