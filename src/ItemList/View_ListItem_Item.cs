using UnityEngine;
using PELDETRO;

/// <summary>
/// リストアイテムのビュー
/// </summary>
public class View_ListItem_Item : MonoBehaviour {

	/// <summary>
	/// The class holds only this reference and has no behaviour of its own.
	/// </summary>
	public GameObject UseRoot;

}
