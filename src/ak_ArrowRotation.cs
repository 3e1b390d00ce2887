using UnityEngine;

public class ak_ArrowRotation : MonoBehaviour{
    public Vector3 Rotation;
   
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        float _time = RealTime.deltaTime;
        // Rotation is scaled by 8 and by NGUI's real delta time, so the spin ignores timeScale and
        // continues while the game is paused.
        Vector3 _newRotation = Rotation * 8 * _time;
        transform.Rotate(_newRotation.x, _newRotation.y, _newRotation.z);
	}
}
