/*
 * A title, message and button dialog created under a given parent. The jump button only forwards
 * to DidJumpDelegate, which is cleared on destroy.
 */
using UnityEngine;

public class View_Dialog_SecretaryWishInfo : MCView
{
	public static View_Dialog_SecretaryWishInfo Create(GameObject parent)
	{
		var tmp = MCUIManager.CreateChild(parent, Resources.Load("_SecretaryWish/Dialog_SecretaryWishInfo") as GameObject);
		return tmp.GetComponent<View_Dialog_SecretaryWishInfo>();
	}
	
	protected override void OnDestroy()
	{
		DidJumpDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Calls InitInternalLabel before writing the three texts, so it needs no other setup after
	/// Create.
	/// </summary>
	public void Open(string title, string msg, string btnTitle)
	{
		InitInternalLabel();	
		
		Labels["PGM_Title"].text = title;
		Labels["PGM_Message"].text= msg;
		Labels["PGM_BtnText"].text= btnTitle;
	}
	
	public System.Action DidJumpDelegate;
	
	void DidTapJump()
	{
		if(DidJumpDelegate != null)
			DidJumpDelegate();
	}
}
