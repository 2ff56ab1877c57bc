/*
 * An expandable header that flips its open state on each tap, switches its background sprite and
 * reports the new state through DidTapOpenDelegate.
 */
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_StockHead : MCView
	{
		public Action<bool> DidTapOpenDelegate;

		public void Init()
		{
			InitInternalSprite();

			// Init resets the flag to closed but leaves the sprite unchanged.
			bOpenFlag = false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		private void DidTapOpen()
		{
			bOpenFlag = !bOpenFlag;

			// The sprite name ends in "0x" when open and "0" when closed.
			Sprites["Background"].spriteName =
				string.Format("Roster_MemberList_PlayerDialogBtn{0}", bOpenFlag ? "0x" : "0");

			if (DidTapOpenDelegate != null)
			{
				DidTapOpenDelegate(bOpenFlag);
			}
		}

		private bool bOpenFlag;
	}
}
