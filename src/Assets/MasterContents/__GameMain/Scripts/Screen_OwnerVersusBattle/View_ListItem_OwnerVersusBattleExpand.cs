/*
 * Recover-menu toggle: its button is enabled only while the menu is not being opened and the
 * displayed owner-versus points are below 3, and a tap asks the shared battle data to open the
 * menu. Init applies the closed state once.
 */
using UnityEngine;

public class View_ListItem_OwnerVersusBattleExpand : MCView
{
	private PELDETRO.OwnerVersus.OwnerVersusBattleData m_battleData;

	protected override void OnDestroy()
	{
		if (m_battleData != null)
		{
			m_battleData.WillOpenCloseRecoverMenuEvent -= WillOpenCloseRecoverMenu;
		}
		base.OnDestroy();
	}

	public void Init(PELDETRO.OwnerVersus.OwnerVersusBattleData data)
	{
		m_battleData = data;
		InitInternalButton();
		m_battleData.WillOpenCloseRecoverMenuEvent += WillOpenCloseRecoverMenu;

		WillOpenCloseRecoverMenu(false);
	}

	private void WillOpenCloseRecoverMenu(bool bOpen)
	{
		var value = YTSApp.SharedInstance.MyUser.Info.Static.OwnerVsPointForDisplay < 3;
		Buttons["RecoverButton"].SetEnable(!bOpen && value);
	}

	private void DidTapRecover()
	{
		m_battleData.OpenCloseRecoverMenu(true);
	}
}
