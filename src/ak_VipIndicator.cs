/*
 * Bobs the object up and down around its starting local position along a cosine wave 0.24 units
 * high, advancing 3 radians per second. Awake picks the starting direction at random, since the
 * integer Random.Range returns 0 or 1.
 */
using UnityEngine;

public class ak_VipIndicator : MonoBehaviour
{
    private float perRadian = 3;
    private float radian = 0;
    private float radius = 0.24f;
    private Vector3 oldPos;

    private int dir = 1;

    void Awake()
    {
        int ran = UnityEngine.Random.Range(0, 2);
        dir = ran == 0 ? 1 : -1;
    }

    void Start()
    {
        oldPos = transform.localPosition;
    }

    void Update()
    {
        radian += perRadian * Time.deltaTime;
        float offSet = Mathf.Cos(radian) * radius;

        transform.localPosition = oldPos + new Vector3(0f ,dir * offSet ,0f);
    }
}
