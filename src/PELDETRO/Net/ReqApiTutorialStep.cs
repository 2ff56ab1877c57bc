/*
 * Names the "tutorial_step" request, not secure and not sync, which has no fields of its own
 * beyond ReqApiBase.
 */
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiTutorialStep : ReqApiBase
	{
		public ReqApiTutorialStep() : base()
		{
		}
		public override string ApiName
		{
			get
			{
				return "tutorial_step";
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
