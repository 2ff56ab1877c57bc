/// <summary>
/// スクリプトを持たないプレハブ用のビュー. 外から Init* を呼んで Labels/Sprites/Buttons を使う.
/// </summary>
public class MCSimpleView : MCView
{
	public void InitLabel()
	{
		InitInternalLabel();
	}

	public void InitSprite()
	{
		InitInternalSprite();
	}

	public void InitButton()
	{
		InitInternalButton();
	}
}
