/*
 * Downloads a banner image from a URL and shows it in a UITexture. The placeholder Base object is
 * removed once the image arrives. Every download shares one tag, so StopLoadAll can cancel them
 * all at once. The texture is destroyed together with the view.
 */
using UnityEngine;


namespace PELDETRO.StepUpGacha
{
	/// <summary>
	/// バナー画像のMonoBehaviour
	/// </summary>
	public class View_Banner : MCView
	{
		private const string BANNER_TAG = "StepUpGachaBanner";


		public UITexture Texture;		// 画像表示先
		public GameObject Base;			// 画像DL前情報

		private Texture2D bannerImg;

		/// <summary>
		/// DL中バナー画像のDLを全停止する
		/// </summary>
		public static void StopLoadAll()
		{
			if (MCNetManager.SharedInstance != null)
			{
				MCNetManager.SharedInstance.StopForTag(BANNER_TAG);
			}
		}

		protected override void OnDestroy() {

			if (bannerImg != null)
			{
				Destroy(bannerImg);
				bannerImg = null;
			}

			base.OnDestroy();
		}

		public void Init(string url)
		{
			var acon = new PELDETRO.Net.YTSNetConnectInfo(url, (con) => {
				// The download can finish after the view has been destroyed, so the result is
				// dropped in that case. Errors are also silent (IsDispErrorDialog is false), and
				// the placeholder then stays in place.
				if (IsDestroyed)
				{
					return;
				}
				if (con.IsError)
				{
					return;
				}
				SetImg(con.WWW.texture);
			})
			{
				Tag = BANNER_TAG,
				Priority = MeldavelMC.Unity.Net.DownloadDataTypeExtension.GetNetPriority(MeldavelMC.Unity.Net.MCDownloadDataType.Banner),
				DataType = MeldavelMC.Unity.Net.MCDownloadDataType.Banner.ToString(),
				IsDispErrorDialog = false
			};
			MCNetManager.SharedInstance.StartConnect(acon);
		}

		/// <summary>
		/// 画像を設定する
		/// </summary>
		private void SetImg(Texture2D tex)
		{
			// The texture is kept in bannerImg so that OnDestroy can free it.
			bannerImg = tex;
			Texture.mainTexture = bannerImg;
			Destroy(Base);
		}

	}
}
