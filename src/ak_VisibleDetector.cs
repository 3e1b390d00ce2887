/*
 * Each frame, casts a ray from this object towards the camera. IsVisible becomes true only if the
 * first collider hit is named "Graphics". A miss keeps the previous value.
 */
using UnityEngine;

public class ak_VisibleDetector : MonoBehaviour {

    public Camera m_Camera;

    public bool IsVisible = true;
    private RaycastHit raycastHit;

    void Start () {
	if(m_Camera == null)
		m_Camera = Camera.main;
    }

    void Update () {
	if(m_Camera == null)
		return;

        Ray ray = new Ray(transform.position, m_Camera.transform.position - transform.position);
	if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity))
	{
		IsVisible = raycastHit.collider.name.Equals("Graphics");
	}
    }

}
