using UnityEngine;

public class ak_FaceToCamera : MonoBehaviour {

    public Camera m_Camera;
	// Use this for initialization
	void Start () {
        if (this.m_Camera == null)
        {
            m_Camera = Camera.main;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Points the forward axis at the camera every frame. Start falls back to the main camera
        // when none is assigned.
        this.gameObject.transform.LookAt(m_Camera.transform.position);
	}
}
