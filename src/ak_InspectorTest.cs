/*
 * eventsCount and eventParams are serialized but hidden from the inspector.
 */
using UnityEngine;

public class ak_InspectorTest : MonoBehaviour {

	
	public int test1;
	
	public float test2;

    public GameObject[] test3;
	
	[HideInInspector]
	public int eventsCount;
	
	[HideInInspector]
	public string[] eventParams = new string[3];
    

}
