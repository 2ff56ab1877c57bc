/*
 * An empty MonoBehaviour component that declares no members of its own.
 */
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.IAP;

public class StoreKitEventListener : MonoBehaviour {}
