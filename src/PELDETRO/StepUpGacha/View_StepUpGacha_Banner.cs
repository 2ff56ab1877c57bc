/*
 * Runs a horizontally scrolling carousel of step-up gacha banners that wraps around without end.
 * Init fills the list, sets edge limits from the clip width and the total banner width, then
 * centers the banner for the screen's current gacha. Dragging past an edge, or tapping a slide
 * button at the last or first banner, moves one item from one end of the list to the other. The
 * panel then shifts by that item's width and the items are laid out again, so the view looks
 * unchanged. After each centering, WaitForCentering waits for the spring motion to stop and tells
 * the screen data which gacha is centered.
 */
using PELDETRO;
using UnityEngine;
using System.Collections;
using System;

namespace PELDETRO.StepUpGacha
{
    public class View_StepUpGacha_Banner : MCView {

        public UIList BannerList;
        public UICenterOnChildEx Center;

		public Action<StepUpGachaData> DidTapLineUpDelegate;

        int initGachaID;
        View_ListItem_StepUpGacha_Banner focusItem;

        UIDraggablePanel drag;
        SpringPanel springPanel;
        UnityEngine.Camera mainCamera;
        float leftEdge;
        float rightEdge;

        StepUpGachaScreen screenData;
        bool bScroll;

		protected override void OnDestroy() {
			DidTapLineUpDelegate = null;
			base.OnDestroy ();
		}

        /// <summary>
        /// 画面の初期化
        /// </summary>
		public void Init(StepUpGachaScreen screenData) {
            this.screenData = screenData;
            // Drag callbacks and the slide buttons are used only when there are two or more
            // gachas.
            bScroll = this.screenData.GachaDataList.Count > 1;

            InitInternalButton();
            SetEnableScrollButton(bScroll);

            // Camera for layer 0, used to convert drag deltas from pixels; it stays null if none
            // is found.
            UICamera cam = UICamera.FindCameraForLayer(0);
            if (cam != null)
                mainCamera = cam.cachedCamera;

            drag = gameObject.GetComponentInChildren<UIDraggablePanel>();
            StartCoroutine(InitBannerList());
        }

        /// <summary>
        /// バナーリストの初期化
        /// </summary>
        IEnumerator InitBannerList()
        {
            // Input stays locked until the first banner has been recentered.
            MCUIManager.SharedInstance.LockInput = true;

            float totalWidth = 0;

            BannerList.ClearItems(true);
            GameObject listitemPrefab = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_Banner") as GameObject;

            foreach(var data in screenData.GachaDataList)
            {
                UIListItem item = BannerList.CreateItem(listitemPrefab);
                View_ListItem_StepUpGacha_Banner view = item.gameObject.GetComponent<View_ListItem_StepUpGacha_Banner>();

                view.Init(data);
                if (bScroll)
                {
                    view.OnDragDelegate = OnDragBannerItem;
                    view.OnPressDelegate = OnPressBannerItem;
                    view.OnReleaseDelegate = OnReleaseBannerItem;
                }

                // The sum of cell widths gives the content width used for rightEdge.
                totalWidth += item.CellWidth;
            }

            BannerList.Reposition(true);

            leftEdge = 0;
            // leftEdge 0 is where the first banner meets the panel's left side. rightEdge is the
            // clip width minus the content width, negative when content is wider: a 640 clip with
            // three 400-wide banners gives -560.
            rightEdge = drag.panel.clipRange.z - totalWidth;

            int curGachaID = screenData.CurrentGachaData.ID;
            UIListItem initialGacgaBanner = BannerList.Items.Find((i) => { return i.GetComponent<View_ListItem_StepUpGacha_Banner>().Data.ID == curGachaID; });
            // If the current gacha has no banner, the coroutine ends here without recentering.
            if (initialGacgaBanner == null)
                yield break;

            // 配置状態を更新するため、1フレーム待つ
            yield return null;

            // Centering strength 8 is the same as the slide buttons use.
            Center.Recenter(initialGacgaBanner.gameObject, 8f);
            
            StartCoroutine(WaitForCentering());

            MCUIManager.SharedInstance.LockInput = false;
        }

        /// <summary>
        /// ガチャ切り替えボタン有効設定
        /// </summary>
        void SetEnableScrollButton(bool bEnabled)
        {
            Buttons["SlideButton_L"].gameObject.SetActive(bEnabled);
            Buttons["SlideButton_R"].gameObject.SetActive(bEnabled);
        }

        /// <summary>
        /// ラインナップをタップ時のコールバック
        /// </summary>
        void DidTapLineUp() {

            StepUpGachaData data = screenData.CurrentGachaData;

			if (DidTapLineUpDelegate != null) {
				DidTapLineUpDelegate(data);
            }
        }

        void DidTapRight() {
            // -1 when nothing is centered, so a tap before the first centering does nothing.
            int index = GetIndexCenteredObject();
            if (index < 0)
                return;

            // At the last banner there is no index+1, so the first banner is moved to the end
            // first. Example: with three banners centered on index 2, after MoveL2R the same
            // banner is at index 1 and the target is index 2, the former first banner.
            if (index == BannerList.Items.Count - 1)
            {
                MoveL2R();

                index = GetIndexCenteredObject();
            }

            GameObject target = BannerList.Items[index + 1].gameObject;
            Center.Recenter(target, 8f);
            
            // Started by name so OnPressBannerItem can stop it by name.
            StartCoroutine("WaitForCentering");
        }

        void DidTapLeft() {
            int index = GetIndexCenteredObject();
            if (index < 0)
                return;

            // Mirror case: at index 0 the last banner moves to the front, the centered one becomes
            // index 1, and index 0 is the target.
            if (index == 0)
            {
                MoveR2L();
                index = GetIndexCenteredObject();
            }

            GameObject target = BannerList.Items[index - 1].gameObject;
            Center.Recenter(target, 8f);
            
            StartCoroutine("WaitForCentering");
        }

        /// <summary>
        /// Centerにあるオブジェクトのインデックス取得
        /// </summary>
        int GetIndexCenteredObject() {
            GameObject centered = Center.centeredObject;
            if (centered == null)
                return -1;

            // Matches by GameObject. If the centered object is not in the list, a warning is
            // logged and -1 is returned.
            int index = BannerList.Items.FindIndex((i) => { return i.gameObject == centered; });
            if (index < 0)
            {
                mc.Debug.LogWarning( "Not Found Centered GameObject In BannerList" );
            }

            return index;
        }

        /// <summary>
        /// Center works
        /// </summary>
        IEnumerator WaitForCentering() {
            // The SpringPanel is looked up once and cached; without one the coroutine ends and the
            // gacha is not changed.
            if (springPanel == null) {
                springPanel = gameObject.GetComponentInChildren<SpringPanel>();
                if (springPanel == null)
                    yield break;
            }

            // IsCentering treats an enabled SpringPanel as still moving, so this waits until it
            // disables itself.
            while (IsCentering)
            {
                yield return null;
            }

            if (Center.centeredObject == null)
                yield break;

            View_ListItem_StepUpGacha_Banner newItem = Center.centeredObject.GetComponent<View_ListItem_StepUpGacha_Banner>();

            // Re-centering on the gacha already in focus does not call ChangeGacha again.
            if (focusItem != null && focusItem.Data.ID == newItem.Data.ID)
                yield break;

            focusItem = newItem;

            screenData.ChangeGacha(focusItem.Data);
        }

        bool IsCentering
        {
            get
            {
                return springPanel.enabled;
            }
        }

        #region ドラッグ処理
        /// <summary>
        /// バナードラッグコールバック
        /// </summary>
        /// <param name="delta">前フレームからの移動差分</param>
        void OnDragBannerItem(Vector2 delta)
        {
            // Subtracting the conversion of the origin turns the pixel delta into a viewport-space
            // delta without the origin offset.
            Vector3 deltaPos = mainCamera.ScreenToViewportPoint(new Vector3(delta.x, delta.y, 0)) - mainCamera.ScreenToViewportPoint(Vector3.zero);

            Vector3 current = drag.transform.localPosition;

            // If the panel would pass leftEdge, a banner is fed in on the left; if it would pass
            // rightEdge, one is fed in on the right, so a drag never reaches an empty end.
            if (current.x + deltaPos.x > leftEdge)
            {
                MoveR2L();
            }
            else if (current.x + deltaPos.x < rightEdge)
            {
                MoveL2R();
            }
        }

        /// <summary>
        /// バナーに触れている間はCenter処理を止める
        /// </summary>
        void OnPressBannerItem()
        {
            // Stops only the runs that were started by name.
            StopCoroutine("WaitForCentering");
        }

        /// <summary>
        /// バナーから指が離れたらCenter処理を行う
        /// </summary>
        void OnReleaseBannerItem()
        {
            StartCoroutine("WaitForCentering");
        }

        /// <summary>
        /// リストの右端のアイテムを左端へ移動
        /// </summary>
        void MoveR2L()
        {
            UIListItem item = BannerList.Items[BannerList.Items.Count - 1];
            BannerList.Items.Remove( item );
            BannerList.Items.Insert( 0, item );

            // The panel moves left by the moved item's width while RepositionBannerItems moves
            // every other item right by it, so nothing moves on screen. Example: with three
            // 200-wide banners at 0, 200 and 400, the last goes to 0, the others to 200 and 400,
            // and the panel shifts by -200.
            float deltaPox = -item.LocalCellWidth;
            Vector3 newPos = new Vector3 (deltaPox, 0, 0);
            drag.MoveRelative(newPos);

            RepositionBannerItems();
        }

        /// <summary>
        /// リストの左端のアイテムを右端へ移動
        /// </summary>
        void MoveL2R()
        {
            int itemNum = BannerList.Items.Count;
            UIListItem item = BannerList.Items[0];
            BannerList.Items.Remove( item );
            // After the removal the list holds itemNum-1 items, so inserting at itemNum-1 appends
            // at the end.
            BannerList.Items.Insert( itemNum - 1, item );

            // The reverse of MoveR2L: the panel moves right by the width as the remaining items
            // shift left by it.
            float deltaPox = item.LocalCellWidth;
            Vector3 newPos = new Vector3 (deltaPox, 0, 0);
            drag.MoveRelative(newPos);

            RepositionBannerItems();
        }

        /// <summary>
        /// バナー再配置
        /// </summary>
        void RepositionBannerItems()
        {
            // Lays the items out from x = 0 in list order, each at the running sum of the earlier
            // LocalCellWidth values; y and z are kept.
            float newPos = 0;
            for (int i = 0; i < BannerList.Items.Count; ++i)
            {
                UIListItem item = BannerList.Items[i];
                Vector3 pos = item.transform.localPosition;
                pos.x = newPos;
                item.transform.localPosition = pos;

                newPos += item.LocalCellWidth;
            }
        }
        #endregion
    }
}
