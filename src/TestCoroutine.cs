/*
 * Start loops forever. While not paused it waits 10 seconds in testC and then logs the time, and
 * every pass also waits 5 seconds. Unpaused logs therefore come about 15 seconds apart. Pressing T
 * toggles paused.
 */
using UnityEngine;
using System.Collections;

public class TestCoroutine : MonoBehaviour {

    public bool paused; 

	// Use this for initialization
	IEnumerator Start () {
        while (true)
        {
            if (!paused)
            {
                yield return testC();

                Debug.Log(Time.time);
            }

            yield return new WaitForSeconds(5);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyUp(KeyCode.T))
        {
            paused = !paused;
        }
	}

    IEnumerator testC()
    {
        yield return new WaitForSeconds(10);
    }
}
