/*
 * Bobs the object vertically around its starting position. radian grows by 0.03 each frame, so the
 * speed depends on frame rate, and the offset spans ±0.8. Awake picks a direction of 1 or -1,
 * since the integer Range excludes 2.
 */
using UnityEngine;

public class ak_wurenji : MonoBehaviour {

    private float radian;
    private Vector3 oldPos;
    private float perRadian = 0.03f;
    private float radius = 0.8f;
    private int dir = 1;
	// Use this for initialization
    void Awake()
    {
        int roll = UnityEngine.Random.Range(0, 2);
        dir = (roll == 0) ? 1 : -1;
    }

	void Start () {
        oldPos = transform.position;
	}

  
	// Update is called once per frame
	void Update () {
        radian += perRadian;
        float dy = Mathf.Cos(radian) * radius;
        transform.position = oldPos + new Vector3(0, dir * dy, 0);
	}
}
