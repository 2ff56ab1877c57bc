/*
 * Shows a list row with a single message: InitDisp writes the given string into the PGM_Message
 * label, and Awake and Start do nothing.
 */
using UnityEngine;
using PELDETRO;
/// <summary>
/// 「存在しません」のリストアイテムのViewクラス。
/// モードやテーマに応じてリストの中身を「存在しません」にしたい場合などに利用する。
/// </summary>
public class View_ListItem_NotExist : MCView
{
	void Awake ()
	{
	}

	void Start ()
    {
		
	}

	protected override void OnDestroy()
    {
		base.OnDestroy();
    }
	
    /// <summary>
    /// リストアイテムの内容を初期化する
    /// </summary>
	public void InitDisp(string dispStr)
    {
        InitInternalLabel();
        Labels["PGM_Message"].text = dispStr;
	}

}
