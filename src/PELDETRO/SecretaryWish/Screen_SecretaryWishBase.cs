using UnityEngine;
using System.Collections;

namespace PELDETRO.SecretaryWish
{
	/// <summary>
	/// Screen SecretaryWishの基底
	/// </summary>
	public class Screen_SecretaryWishBase : MCView 
	{
		/// <summary>
		/// 要素のリスト
		/// </summary>
		public UIList List;
		/// <summary>
		/// クエスト無しエラー
		/// </summary>
		public GameObject NoQuest;

		/// <summary>
		/// スキップ用
		/// </summary>
		protected View_ListItem_PageSkip pageSkip = null;
		/// <summary>
		/// データ共通部
		/// </summary>
		protected SecretaryWishData commonData = null;

		/// <summary>
		/// リストの表示位置
		/// </summary>
		protected Vector3 originPosList;
		/// <summary>
		/// リストの表示範囲
		/// </summary>
		protected Vector4 originClipRange;

		/// <summary>
		/// DraggablePanel
		/// </summary>
		protected UIDraggablePanel drag;

		protected override void OnDestroy()
		{
			// ページスキップの破棄
			if (pageSkip != null)
			{
				// Unsubscribes before destroying so the page skip holds no handler on this screen.
				pageSkip.DidChangeEvent -= DidChangePage;
				Destroy(pageSkip.gameObject);
				pageSkip = null;
			}
			// 親クラスの破棄
			base.OnDestroy();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="commonData">操作用データ</param>
		protected void InitInternal(SecretaryWishData commonData)
		{
			// 共通データ
			this.commonData = commonData;

			// 子供エラー
			NoQuest.SetActive(false);

			// ページスキップ生成
			if (pageSkip == null)
			{
				// Created once, so repeated InitInternal calls never add the handler twice.
				pageSkip = View_ListItem_PageSkip.Create();
				pageSkip.DidChangeEvent += DidChangePage;
			}

			// リスト
			if (drag == null)
			{
				// List must sit under a UIDraggablePanel; the screen-in and screen-out methods use
				// it.
				drag = NGUITools.FindInParents<UIDraggablePanel>(List.gameObject);
			}

			// リストアイテムクリア
			List.ClearItems(true);
		}

		/// <summary>
		/// 画面外まで飛ばす
		/// </summary>
		protected void ToScreenOut()
		{
			originPosList = drag.gameObject.transform.localPosition;
			originClipRange = drag.panel.clipRange;
			// The position and clip range are saved before the move so ToScreenIn can restore
			// them; call ToScreenOut first, or ToScreenIn restores default values.
			drag.gameObject.transform.localPosition = new Vector3(originPosList.x + 1000f, originPosList.y, originPosList.z);
		}

		/// <summary>
		/// 表示位置戻す
		/// </summary>
		protected IEnumerator ToScreenIn(System.Action didScreenIn = null)
		{
			// フレーム待つ(表示は戻さないとおかしくなるので演出は抑える)
			yield return new WaitForSeconds(0.2f);

			// Restores the values saved by ToScreenOut, then repositions items at the restored
			// place.
			drag.panel.clipRange = originClipRange;
			drag.gameObject.transform.localPosition = originPosList;

			// リストポジション更新
			List.Reposition(true);

			// アニメーション表示など(完全な終了とは違う)
			if(didScreenIn != null)
			{
				didScreenIn();
			}
		}

		/// <summary>
		/// スキップ削除
		/// </summary>
		protected void RemovePageSkip()
		{
			if (pageSkip != null)
			{
				// Removes the page skip from the list only; the object is kept for reuse and
				// destroyed in OnDestroy.
				List.Items.Remove(pageSkip.GetComponent<UIListItem>());
			}
		}

		/// <summary>
		/// ページ切り替え時(ページスキップからの呼び出し前提)
		/// </summary>
		/// <param name="page"></param>
		protected virtual void DidChangePage(View_ListItem_PageSkip page)
		{
		}
	}
}
