/*
 * Awake leaves only the 213 tap mask active; InitFor214 disables that mask, enables the 214 mask
 * and moves the arrow.
 */
using UnityEngine;
using PELDETRO;

public class View_Tutorial213 : MonoBehaviour
{
	public	GameObject	ArrowGo;
	public	GameObject	TapMask213RootGo;
	public	GameObject	TapMask214RootGo;

	void Awake()
	{
		InitFor213();
	}
	void	InitFor213()
	{
		SetEnableTapMask( TapMask214RootGo, false );
	}
	public	void	InitFor214()
	{
		SetEnableTapMask( TapMask213RootGo, false );
		SetEnableTapMask( TapMask214RootGo, true );
		ArrowGo.transform.localPosition = new Vector3(-174, 166, 0);
	}
	/// <summary>
	/// Toggles every BoxCollider and UIPanel found under rootGo, including those on rootGo itself.
	/// </summary>
	static	void	SetEnableTapMask(GameObject rootGo, bool bOn)
	{
		foreach(BoxCollider col in rootGo.GetComponentsInChildren<BoxCollider>())
		{
			col.enabled = bOn;
		}
		foreach(UIPanel panel in rootGo.GetComponentsInChildren<UIPanel>())
		{
			panel.enabled = bOn;
		}
	}
}
