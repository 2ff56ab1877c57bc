/*
 * Holds the secretary's comment and look. InitDisp stores the text, sets the sprite from the look
 * type and marks the view as initialized. DispStart shows the text later, through
 * UILabelChangeSpeedExtension if one exists among the children, or directly on the label
 * otherwise.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// 表彰演出の監督演出
/// </summary>
public class View_PennantEventSecretary : MCView 
{
	private string comment;		///< コメント
	/// <summary>
	/// False from Awake until InitDisp runs; exposed through IsInit.
	/// </summary>
	private bool bInit;			///< 正しく初期化しているかフラグ

	public bool IsInit
	{
		get { return bInit; }
	}

	void Awake() 
	{
		bInit = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
		
	public void InitDisp(string comment, SecretaryLookType lookType)
	{
		InitInternalLabel();
		InitInternalSprite();

        this.comment = comment;
        // The look type is converted to a sprite name for the secretary image.
        Sprites["Secretary"].spriteName = lookType.ToSpriteName();
        
		bInit = true;
    }
	
	/// <summary>
    /// 監督演出のコメント送りを開始する
    /// </summary>
	public void DispStart()
	{
		UILabelChangeSpeedExtension comp = gameObject.GetComponentInChildren<UILabelChangeSpeedExtension>();
        // Without the extension component, the whole comment appears at once.
        if (comp == null)
        {
			Labels["PGM_Comment"].text = comment;
            return;
        }

        comp.Play(comment);
    }
}
