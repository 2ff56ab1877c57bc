/*
 * Keeps this object's camera, and any UICamera on it, enabled only while the object has child
 * transforms, checking each LateUpdate.
 */
using UnityEngine;

public class CardCamera : MonoBehaviour
{
    private bool bOldEnable = true;

    void Awake()
    {
        bOldEnable = true;
    }

    void LateUpdate()
    {
        // The last state is cached so the components are switched only when it changes.
        if (bOldEnable == !(transform.childCount == 0))
        {
            return;
        }

        bOldEnable = !(transform.childCount == 0);

        SetEnable(!(transform.childCount == 0)); 
     }

	private void SetEnable(bool bOn)
	{
		camera.enabled = bOn;
		
		UICamera uCamera = GetComponent<UICamera>();
		if (uCamera != null)
		{
			uCamera.enabled = bOn;
		}
	}
}
