/*
 * Names the get_pennant_id request; it overrides only ApiName, IsSync and IsSecure, adds no
 * parameters, and leaves validation, the form body, Pack and Unpack to the base class.
 */
using System.Security.Cryptography;

namespace PELDETRO.Net
{
	public class ReqApiGetPennantId : ReqApiBase
	{
		//================================================================
		//
		//		初期化情報
		//
		//================================================================
		public ReqApiGetPennantId()
		{
		}

		//================================================================
		//
		//		基本パラメータ
		//
		//================================================================
		public override string ApiName {
			get {
				return "get_pennant_id";
			}
		}
		
		public override bool IsSync {
			get { return false; }
		}

		// このリクエストを実行する際に、署名付を必須にするか？をサーバルータで指定する
		public override bool IsSecure {
			get { return false; }
		}
	} // class ReqApiGetPennantId
} // namespace PELDETRO.Net
