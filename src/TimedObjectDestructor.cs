/*
 * Counts timeOut seconds down each frame, then resets the count and hands its GameObject to
 * ak_ObjectPool's Store.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour {
	
	
	public float timeOut;
    public bool IngnoreTimeScale = false;
    private float _countDown;

    // Use this for initialization
    void Awake() {
		this._countDown = this.timeOut;
	}

	private void DestroyNow() {
        // Reset here because Awake runs once per object, so a reused object needs a full countdown
        // again.
        this._countDown = this.timeOut;
        ak_ObjectPool.GetInstance().Store(this.gameObject);
	}
	// Update is called once per frame
	void Update () {
        float deltaTime = !this.IngnoreTimeScale ? Time.deltaTime : RealTime.deltaTime;
		this._countDown -= deltaTime;
		if (this._countDown <= 0.0f) {
			this.DestroyNow();
		}
	}
}
