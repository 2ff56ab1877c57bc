/*
 * Gacha lineup button: Init stores the gacha ID and title sprite, and a tap opens the lineup
 * screen while hiding the root object until the lineup's close callback shows it again.
 */
using UnityEngine;

public class View_ListItem_InfoButton_Chiket : MCView
{
	int m_gachaID;

	/// <summary>
	/// ガチャ情報を初期化し、表示用のスプライトを引く
	/// </summary>
	/// <param name="gachaID">ガチャID</param>
	/// <param name="spName">使用するスプライトの名前</param>
	public void Init(int gachaID, string spName)
	{
		InitInternalSprite();
		Sprites["Btn_Title"].spriteName = spName;
		m_gachaID = gachaID;
	}

	private void DidTapLineup()
	{
		GachaLineupSController.Open(m_gachaID, () =>
		{
			transform.root.gameObject.SetActive(true);
		}, PELDETRO.GachaLineup.GachaLineupType.Normal, 0);
		transform.root.gameObject.SetActive(false);
	}
}
