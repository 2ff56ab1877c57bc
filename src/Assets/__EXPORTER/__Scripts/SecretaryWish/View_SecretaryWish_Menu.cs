/*
 * Drives a slide-out menu that switches the quest category held in shared SecretaryWishData. Init
 * stores that data, sets up labels, sprites and buttons, and subscribes to the player-change event
 * that OnDestroy later removes. It also hooks the slide menu's move events so that input is locked
 * and buttons are disabled while the menu moves. Each category button funnels into
 * DidTapCategoryChangeButton, which asks the shared data to change category and closes the menu
 * once the change succeeds. IsInit stays false until Init has finished all of this.
 */
using UnityEngine;
using PELDETRO.SecretaryWish;
using PELDETRO.Net;

/// <summary>
/// 秘書のお願い Menu View
/// </summary>
[RequireComponent(typeof(UISlideMenu))]
public class View_SecretaryWish_Menu : MCView {

	private SecretaryWishData commonData;


	#region property
	public UISlideMenu SlideMenu { get; private set; }
	public bool IsInit { get; private set; }
	#endregion


	#region Unity LifeCycle
	/// <summary>
	/// UnityEngine.MonoBehaviour.Awake()
	/// </summary>
	void Awake()
	{
		IsInit = false;
	}


	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		// Pairs with the subscription in Init; without it the static event would keep calling
		// UpdateAchievement on a destroyed view.
		RocPlayerAsync.DidChangeEvent -= this.UpdateAchievement;
		base.OnDestroy();
	}
	#endregion


	#region 初期化
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">共通データ</param>
	public void Init(SecretaryWishData data)
	{
		commonData = data;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		RocPlayerAsync.DidChangeEvent += this.UpdateAchievement;

		SlideMenu = GetComponent<UISlideMenu>();
		SlideMenu.Init();
		// The dock is hidden as soon as an opening move starts, but shown again only after a
		// closing move has finished. Buttons stay disabled for the whole movement either way.
		SlideMenu.WillOpenCloseMoveEvent += delegate(UISlideMenu sender, bool bWillOpen)
		{
			if(bWillOpen)
				Dock.SharedInstance.IsVisible = false;

			SetButtonEnable(false);
		};
		SlideMenu.DidOpenCloseMoveEvent += delegate(UISlideMenu sender, bool bOpened)
		{
			if(!bOpened)
				Dock.SharedInstance.IsVisible = true;

			SetButtonEnable(true);
		};

		IsInit = true;
	}


	/// <summary>
	/// ボタンの有効化
	/// </summary>
	/// <param name="bEnable">有効化するかどうか</param>
	private void SetButtonEnable(bool bEnable) {
		// Input lock is the inverse of bEnable, so global input is blocked exactly while buttons
		// are disabled.
		MCUIManager.SharedInstance.LockInput = !bEnable;
		IsEnableButton = bEnable;
		// After re-enabling, the button for the current category is turned off again; the key is
		// the enum name, so Category Normal looks up "Normal".
		if (bEnable && this.Buttons.ContainsKey(this.commonData.Category.ToString())) {
			this.Buttons[this.commonData.Category.ToString()].SetEnable(false);
		}
		// Both checks run on enable and on disable, so the Event button is greyed out again
		// whenever no event quest exists, even right after IsEnableButton was set true.
		CheckExistEvent();
		CheckExistRewardIcon();
	}


	/// <summary>
	/// Eventが開催されているかどうか
	/// </summary>
	private void CheckExistEvent() {
		if (SecretaryWishHelper.IsExistEventQuest) {
			return;
		}
		UIButton button = this.Buttons["Event"].gameObject.GetComponent<UIButton>();
		if (button != null) {
			// Grey of 128/255 (about 0.5) on every channel, fully opaque, used as the disabled
			// look.
			button.disabledColor = new Color(128.0f / 255.0f, 128.0f / 255.0f, 128.0f / 255.0f, 1.0f);
			button.SetEnable(false);
		}
	}


	/// <summary>
	/// 情報更新
	/// </summary>
	/// <param name="dynamic">情報</param>
	private void UpdateAchievement(RocPlayerAsync dynamic) {
		// Runs on every player data change and only refreshes the two reward notice icons.
		CheckExistRewardIcon();
	}


	/// <summary>
	/// 受取可能な報酬が存在するかどうか
	/// </summary>
	private void CheckExistRewardIcon() {
		this.Sprites["NoticeIcon_Normal"].gameObject.SetActive(SecretaryWishHelper.IsExistRewardNormal);
		this.Sprites["NoticeIcon_Event"].gameObject.SetActive(SecretaryWishHelper.IsExistRewardEvent);
	}
	#endregion


	#region アクション
	/// <summary>
	/// 開閉ボタン押下通知
	/// </summary>
	public void DidTapOpenClose()
	{
		SlideMenu.StartOpenCloseMove();
	}


	/// <summary>
	/// 通常クエスト押下
	/// </summary>
	private void DidTapNormal() {
		DidTapCategoryChangeButton(QuestCategory.Normal);
	}


	/// <summary>
	/// クリアクエスト押下
	/// </summary>
	private void DidTapAchieved() {
		DidTapCategoryChangeButton(QuestCategory.Achieved);
	}


	/// <summary>
	/// イベントクエスト押下
	/// </summary>
	private void DidTapEvent() {
		DidTapCategoryChangeButton(QuestCategory.Event);
	}


	/// <summary>
	/// 種類変更ボタン押下
	/// </summary>
	/// <param name="newCategory">変更する種類</param>
	private void DidTapCategoryChangeButton(QuestCategory newCategory) {
		// Tapping the category already shown sends no request and leaves input unlocked.
		if (newCategory == this.commonData.Category) {
			return;
		}
		MCUIManager.SharedInstance.LockInput = true;
		// Input stays locked until the callback; on failure it is released at once and the menu
		// stays open, on success the menu closes after a 0.8 second delay and input is released
		// then.
		this.commonData.ChangeCategory(newCategory, delegate(bool bSuccess) {
			if (!bSuccess) {
				MCUIManager.SharedInstance.LockInput = false;
				return;
			}
			SlideMenu.StartCloseDelay(0.8f, delegate() {
				MCUIManager.SharedInstance.LockInput = false;
			});
		});
	}
	#endregion
}
