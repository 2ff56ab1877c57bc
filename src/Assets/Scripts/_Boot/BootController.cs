/*
 * Hides the dock when it starts, additively loads the "reboot" scene, then destroys its own
 * GameObject.
 */
using UnityEngine;
using MeldavelMC;
using MeldavelMC.Unity;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ブート遷移中.
/// </summary>
public class BootController : MonoBehaviour
{
    void Start()
    {
        Dock.SharedInstance.IsVisible = false;

        Application.LoadLevelAdditive("reboot");
		Destroy(gameObject);
    }
}
