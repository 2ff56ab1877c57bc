/*
 * Parses two button states from a three-element array and exposes them as enable and visibility
 * checks, plus a static event that SendChangeEvent raises with this instance. Because the event is
 * static, every subscriber hears changes from any instance.
 */
using System;

namespace PELDETRO.Net
{
	public class RocSnsInfo : IMsgPack, ISendChangeEvent
	{
		public static event Action<RocSnsInfo> DidChangeEvent;

		public int ClassCode { get; protected set; }  // 10039	SNS_INFO_RETURN	各リターンの共通フィールド
		public int TwitterPostButtonState { get; protected set; }  // 1 --> enable, 0 --> disable, 2 --> invisible
		public int FacebookPostButtonState { get; protected set; }  // 1 --> enable, 0 --> disable, 2 --> invisible

		// 効果を分かりやすくするためにenumを利用
		enum ButtonState
		{
			Disable = 0,
			Enable = 1,
			Invisible = 2
		}

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			TwitterPostButtonState = System.Convert.ToInt32(obj[1]);
			FacebookPostButtonState = System.Convert.ToInt32(obj[2]);
		}

		/// <summary>
		/// Only state 1 counts as enabled; 0, 2 and any value not in the enum read as not enabled.
		/// </summary>
		public bool IsEnableTwitterButton { 
			get { 
				return TwitterPostButtonState == (int)ButtonState.Enable; 
			}
		}

		public bool IsEnableFacebookButton {
			get { 
				return FacebookPostButtonState == (int)ButtonState.Enable; 
			}
		}

		/// <summary>
		/// Visibility is true for every value except 2, so a disabled button (0) is still shown,
		/// and an unexpected value such as 3 is also shown.
		/// </summary>
		public bool IsVisibleTwitterButton {
			get { 
				return TwitterPostButtonState != (int)ButtonState.Invisible; 
			}
		}
		
		public bool IsVisibleFacebookButton
		{
			get { 
				return FacebookPostButtonState != (int)ButtonState.Invisible; 
			}
		}

		public void SendChangeEvent()
		{
			// The null check skips raising the event when there are no subscribers.
			if(DidChangeEvent != null)
				DidChangeEvent(this);
		}
	}
}
