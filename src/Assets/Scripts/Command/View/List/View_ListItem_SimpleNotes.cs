/*
 * A note cell with a plain title and body. Init sets both labels from the caller's strings. Resize
 * then sets the background, the list cell height and the collider to the body's displayed height
 * plus HeightWithoutTextHeight.
 */
using UnityEngine;

/// <summary>
/// シンプルな説明用リストの実装クラス
/// </summary>
public class View_ListItem_SimpleNotes : MCView
{
	// ################################ >> Public Fields
	
	public UIListItem ListItem;

	// ################################ >> Private Fields

	// ################################ >> Protected Fields

	// ################################ >> Public Consts
	
	public float HeightWithoutTextHeight = 60f;

	// ################################ >> Private Consts
	
	// ################################ >> Protected Consts
	
	// ################################ >> Constructor / Destructor / etc...
	
	// ################################ >> MonoBehaviour methods
	
	// ################################ >> Public methods
	
	public static GameObject Prefab
	{
		get { return Resources.Load("_Common/ListItem_SimpleNotes") as GameObject; }
	}
	
	// ################################ >> Protected methods

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(string title, string message)
	{
		// These calls come before the Labels and Sprites lookups below.
		InitInternalLabel();
		InitInternalSprite();

		Labels["PGM_Title"].text = title;
		Labels["PGM_Text"].text = message;

		Resize();
	}
	
	public void Resize()
	{
		// Example: relativeSize.y 3 at a y scale of 20 gives 60, so MainBg's y scale becomes 120.
		float messageDispHeight = Labels["PGM_Text"].relativeSize.y * Labels["PGM_Text"].transform.localScale.y;
		float mainBgHeight = messageDispHeight + HeightWithoutTextHeight;
		var bgDefScale = Sprites["MainBg"].transform.localScale;
		Sprites["MainBg"].transform.localScale = new Vector3(bgDefScale.x, mainBgHeight, bgDefScale.z);

		ListItem.CellHeight = mainBgHeight;
		BoxCollider bc = GetComponent<BoxCollider>();
		bc.size = new Vector3(bc.size.x, mainBgHeight, bc.size.z);
		// A centre of minus half the height makes the box reach downward from the item's top, e.g.
		// a height of 120 gives a centre y of -60.
		bc.center = new Vector3(bc.center.x, mainBgHeight / -2f, bc.center.z);
	}

	// ################################ >> Private methods
}
