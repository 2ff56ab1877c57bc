using UnityEngine;

public class StoreKitEventListenerCreater : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// The component type is resolved from its name at runtime.
		gameObject.AddComponent("IABEventListener");
		// Removes only this creator component; the game object and the added listener stay.
		Destroy(this);
	}
}
