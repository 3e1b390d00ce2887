using UnityEngine;

public class ak_StaticItem : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Combines child meshes under this object for static batching at start. Combined children
        // should not move afterwards.
        StaticBatchingUtility.Combine(this.gameObject);
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
