/*
 * A banner row for one gacha. It starts the banner image download and passes NGUI press, release
 * and drag events on to delegates. A tap opens the gacha's page in a web view.
 */
using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_Banner : MCView
	{
		public Action<Vector2> OnDragDelegate;
		public Action OnPressDelegate;
		public Action OnReleaseDelegate;

		public View_Banner Banner;		// バナー画像


		public StepUpGachaData Data { get; private set; }

		public void Init(StepUpGachaData data)
		{
			// Data is stored first because DidTapBanner reads it later.
			Data = data;

			// バナー
			Banner.Init(Data.ImgURL);
		}

		protected override void OnDestroy() {
			
			OnDragDelegate = null;
			OnPressDelegate = null;
			OnReleaseDelegate = null;

			base.OnDestroy();
		}

		/// <summary>
		/// バナーをタップした時
		/// </summary>
		private void DidTapBanner()
		{
			// Banners without a page URL ignore taps.
			if (!Data.IsHavePageURL)
			{
				return;
			}
			
			Screen_WebView.Open(Data.PageURL, Localization.instance["DOCKLIST_Notice"], () => {
			});
		}

		private void OnPress(bool bPressed)
		{
			// NGUI sends OnPress with true on press and false on release; the two cases go to
			// separate delegates.
			if (bPressed)
			{
				if (OnPressDelegate != null)
				{
					OnPressDelegate();
				}
			}
			else
			{
				if (OnReleaseDelegate != null)
				{
					OnReleaseDelegate();
				}
			}
		}

		private void OnDrag(Vector2 delta)
		{
			if (OnDragDelegate != null)
			{
				OnDragDelegate(delta);
			}
		}

	}
}
