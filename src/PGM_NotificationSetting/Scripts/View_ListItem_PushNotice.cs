using System;
using PELDETRO;
using PELDETRO.Config.Notification;

namespace PELDETRO.Config.Notification
{
	/// <summary>
	/// View_ListItem_PushNotice.
	/// </summary>
	public class View_ListItem_PushNotice : MCView
	{
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected override void OnDestroy()
		{
			// Unsubscribe first so a switch that outlives this item no longer calls back into it.
			noticeSwitch.DidChangeEvent -= DidTapSwitch;

			DidTapSwitchDelegate = null;

			base.OnDestroy();
		}

		#region interface

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="bOn">If set to <c>true</c> b on.</param>
		public void Init(NotificationSettingType type, bool bOn)
		{
			// Labels must be collected before InitDisp writes to them.
			InitInternalLabel();

			this.type = type;
			this.bOn = bOn;

			InitDisp();
		}

		#endregion

		#region content

		/// <summary>
		/// 表示初期化
		/// </summary>
		private void InitDisp()
		{
			noticeSwitch = gameObject.GetComponentInChildren<UISwitch>();
			// Without a switch the method stops here, so the title and description labels are left
			// unset.
			if (noticeSwitch == null) { return; }
			noticeSwitch.Switch(bOn, true);
			noticeSwitch.DidChangeEvent += DidTapSwitch;

			Labels["PGM_Title"].text = NotificationSettingHelper.ToTitle(type);
			Labels["PGM_Description"].text = NotificationSettingHelper.ToDescription(type);
		}

		#endregion

		#region event handler

		/// <summary>
		/// OnSwitcn
		/// </summary>
		/// <param name="slider">Slider.</param>
		private void DidTapSwitch(UISwitch slider)
		{
			// The left position counts as on. It is stored before the delegate runs, so IsOn
			// already reports the new state inside the callback.
			bOn = slider.IsLeft;

			if (DidTapSwitchDelegate != null)
			{
				DidTapSwitchDelegate(this);
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets the type.
		/// </summary>
		/// <value>The type.</value>
		public NotificationSettingType Type
		{
			get { return type; }
		}
		/// <summary>
		/// Gets the is on.
		/// </summary>
		/// <value><c>true</c> if is on; otherwise, <c>false</c>.</value>
		public bool IsOn
		{
			get { return bOn; }
		}

		#endregion

		#region member

		/// <summary>
		/// スイッチタップ通知先
		/// </summary>
		public Action<View_ListItem_PushNotice> DidTapSwitchDelegate;
		/// <summary>
		/// スイッチ
		/// </summary>
		private UISwitch noticeSwitch = null;
		/// <summary>
		/// タイプ.
		/// </summary>
		private NotificationSettingType type;
		/// <summary>
		/// On/Off
		/// </summary>
		private bool bOn;

		#endregion
	}
}
