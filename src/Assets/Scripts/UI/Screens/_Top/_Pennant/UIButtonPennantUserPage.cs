/*
 * Turns a label's color to SelectedColor when it is pressed, and back to its first color when a
 * drag or scroll begins or Cancel is called. Start looks for a UISysFontLabel first, then a
 * UILabel, on Target, and records its color as the default. bSelected makes sure only the first
 * press recolors the label and only a selected label is restored.
 */
using UnityEngine;

//機能：指定された色を選択したら、主とする色に変えてくれる。

public class UIButtonPennantUserPage : MonoBehaviour
{
	public GameObject Target;
	public Color SelectedColor;

	private UIWidget target;
	private Color defaultColor = Color.black;		//初期色
	private bool bSelected = false;	//選択済みチェック

	void Start ()
	{
		if (Target == null) return;
		target = Target.GetComponent<UISysFontLabel>();
		
		if (target == null)
			target = Target.GetComponent<UILabel>();

		if (target != null)
			defaultColor = target.color;
	}

	void OnPress (bool isPressed)
	{
		if (enabled && !bSelected && target != null) {
			// A press after a drag has started is ignored; releasing the press does not restore
			// the color, only Cancel does.
			if( isPressed && !UICamera.currentTouch.dragStarted ) {
				//文字色を特定の色にする
				//↑目的：文字色を変えたらボタンとして反応したよ～が分かる。色はc82627
				target.color = SelectedColor;
				bSelected = true;
			}
		}
	}
	
	//ドラッグ開始時に元に戻す使う
	void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		Cancel();
	}
	
	//スクロール開始時に元に戻すときに使う
	void OnScroll(float delta)
	{
		if (!enabled) return;
		Cancel();
	}
	
	/// <summary>
	/// Cancel the selection, setting the label to its initial color.
	/// </summary>

	public void Cancel()
	{
		//文字色を元の色に戻す
		if (enabled && bSelected && target != null )
		{
			target.color = defaultColor;
			bSelected = false;
		}
	}
}
