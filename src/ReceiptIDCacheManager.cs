/*
 * An empty MonoBehaviour component that declares no members of its own.
 */
using UnityEngine;

public class ReceiptIDCacheManager : MonoBehaviour {}
