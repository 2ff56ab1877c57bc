/*
 * Swaps the sprite on the same object between premium and normal variants. Awake takes a UISprite,
 * UISlicedSprite or UITiledSprite, remembers its starting name, and applies ChangeSprite; each
 * enable applies it again. The new name keeps the part before the first underscore and adds a
 * suffix chosen by premium status.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// プレミアム会員であればスプライトを変える
/// </summary>
public class ChangeSpriteWhenPremiere : MonoBehaviour 
{
	private const string SUFFIX_PREMIER = "_Premier";
	private const string SUFFIX_NORMAL = "_Nomal";

	private UISprite sprite;
	private string defaultSpriteName = string.Empty;

	void Awake ()
	{
		sprite = gameObject.GetComponent< UISprite >();

		if( sprite == null ) {
			sprite = gameObject.GetComponent< UISlicedSprite >();
		}
		if( sprite == null ) {
			sprite = gameObject.GetComponent< UITiledSprite >();
		}

		if( sprite != null ) {
			defaultSpriteName = sprite.spriteName;
		}

		ChangeSprite();
	}

	void OnEnable() {
		ChangeSprite();
	}

	public void ChangeSprite()
	{
		if( sprite == null ) {
			return;
		}

		// _より前で区切る
		string spriteName = defaultSpriteName;
		int splitIndex = spriteName.IndexOf( '_' );

		if( splitIndex < 0 ) {
			return;
		}

		// For example, a starting name "Btn_Nomal" becomes "Btn_Premier" for a premium user. A
		// name without an underscore is left unchanged by the return above.
		spriteName = spriteName.Substring( 0, splitIndex );

		string suffix = string.Empty;
		if( IsPremiere ) {
			suffix = SUFFIX_PREMIER;
		} else {
			suffix = SUFFIX_NORMAL;
		}

		spriteName += suffix;

		sprite.spriteName = spriteName;
	}

	private bool IsPremiere {
		get {
			return YTSApp.SharedInstance.MyUser.Info.Static.IsPremiere;
		}
	}
}
