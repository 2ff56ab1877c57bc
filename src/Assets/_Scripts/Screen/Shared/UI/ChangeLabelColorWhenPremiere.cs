/*
 * Colours the UILabel on the same object red for premium users, otherwise back to the colour it
 * had at Awake. The check runs on Start, on each enable, and whenever ChangeLabelColor is called.
 * Nothing happens if the object has no UILabel.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// プレミアム会員であればラベルの色を変える
/// </summary>
public class ChangeLabelColorWhenPremiere : MonoBehaviour 
{
	private UILabel label;
	private Color defaultColor = Color.black;
	private Color PREMIERE_COLOR = Color.red;

	void Awake()
	{
		label = gameObject.GetComponent< UILabel >();
		if( label != null ) {
			defaultColor = label.color;
		}
	}

	void Start()
	{
		ChangeLabelColor();
	}

	void OnEnable()
	{
		ChangeLabelColor();
	}

	public void ChangeLabelColor()
	{
		if( label == null ) {
			return;
		}

		if( IsPremiere ) {
			label.color = PREMIERE_COLOR;
		} else {
			label.color = defaultColor;
		}
	}

	private bool IsPremiere {
		get {
			return YTSApp.SharedInstance.MyUser.Info.Static.IsPremiere;
		}
	}
}
