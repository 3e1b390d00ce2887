/*
 * A component holding a single GUIStyle field and no behaviour.
 */
using UnityEngine;

public class ak_DebugInfo : MonoBehaviour {
    GUIStyle style;
}
