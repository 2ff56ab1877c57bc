/*
 * Detail dialog showing a supervisor card's large image. Create instantiates the dialog prefab and
 * Init loads the texture asynchronously. Closing destroys the dialog, then runs the end callback.
 */
using System;
using UnityEngine;

public class View_SupervisorDetail : MCView
{
	public UITexture CardTex;
	private Action m_didEnd;

	public static View_SupervisorDetail Create()
	{
		GameObject go = Instantiate(Resources.Load("_ItemList/Dialog_ManagerDetail")) as GameObject;
		return go.GetComponent<View_SupervisorDetail>();
	}

	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}

	public void Init(PELDETRO.Item item, Action didEnd)
	{
		m_didEnd = didEnd;
		InitInternalButton();
		InitInternalSprite();

		YTSApp.SharedInstance.CardAssets.SetSupervisorCardLarge(item.ID, (tex) =>
			{
				if (IsDestroyed)
				{
					return;
				}
				// A null texture leaves the current one; results that arrive after destruction are
				// dropped.
				if (tex != null)
				{
					CardTex.mainTexture = tex;
				}
				return;
			});
	}

	private void DidTapClose()
	{
		
		Destroy(this.gameObject);
		if (m_didEnd != null)
		{
			m_didEnd();
		}
	}
};
