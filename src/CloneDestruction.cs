/*
 * Destroys its own GameObject a configurable number of seconds after Start.
 */
using UnityEngine;

public class CloneDestruction : MonoBehaviour {
    [SerializeField]
    private float duration = 5f;

    // Use this for initialization
    void Start () {
        Destroy(this.gameObject, duration);
	}
}
