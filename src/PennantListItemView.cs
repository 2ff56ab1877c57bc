/*
 * A row view that greys its sprites on odd-numbered rows and can switch off or cancel every
 * user-page button found on it or its children.
 */
using UnityEngine;

public class PennantListItemView : YTSView 
{
	readonly Color DarkColor = new Color(210/255f,210/255f,210/255f,255f);
	readonly string IGNORE_NAME = "NotChangeColor";

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void ChangeColor(int index)
	{
		// Only bit 0 is tested, so index 3 gives 3 & 1 = 1 and the row is tinted, while 4 gives 0
		// and it keeps its colours.
		if((index & 0x1) > 0)
		{
			ChangeColor();
		}
	}

	private void ChangeColor()
	{
		InitInternalSprite();
		foreach( var base_color in Sprites)
		{
			// Any sprite whose key contains "Button" or the ignore marker keeps its colour.
			if(base_color.Key.IndexOf("Button")>= 0 || base_color.Key.IndexOf(IGNORE_NAME) >= 0)
			{
				continue;
			}
			var sprite = base_color.Value;
			sprite.color = DarkColor;
		}
	}



	protected void DisableUserPageButton()
	{
		UIButtonPennantUserPage[] UPBSetTable = this.GetComponentsInChildren<UIButtonPennantUserPage>();
		foreach (UIButtonPennantUserPage UPBSet in UPBSetTable)
		{
			// The sound component is switched off along with the button, when present.
			var button = UPBSet.gameObject.GetComponent<YTSButtonSound>();
			if (button != null) button.enabled = false;
			UPBSet.enabled = false;
		}
	}

	protected void CancelUserPageButton()
	{
		UIButtonPennantUserPage[] UPBSetTable = this.GetComponentsInChildren<UIButtonPennantUserPage>();
		foreach (UIButtonPennantUserPage UPBSet in UPBSetTable)
		{
			UPBSet.Cancel();
		}
	}
}
