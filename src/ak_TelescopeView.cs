/*
 * Zooms the main camera's field of view in while the bow is drawn and back out after release. Zoom
 * sets the goal and a timed window, and Update eases the FOV toward the goal inside that window.
 * The window starts after a delay and lasts for the FOV change divided by a speed.
 */
using UnityEngine;
using System.Linq;

public class ak_TelescopeView : MonoBehaviour
{
	// 影像放大率，建议1.0-2.0
	public float ZoomLevel = 1.2f;
	
	// 放大速度
	public float ZoomInSpeed = 100f;
	
	// 缩小速度
	public float ZoomOutSpeed = 100f;
	
	// 缩放所需的时间
	private float RenderingZoomDamping = 0.2f;
	
	// 放大的延迟时间
	public float ZoomOutDelay;
	
	// 有用的相机
	private Camera target;
	
	// 绩效放大的终止时间
	protected float finalZoomTime;
	
	// 缩放开始时间，用于抵消OutDelay时间和抵消
	protected float zoomStartTime;
	

	// 初始化的FOV地图
	private float initFOV;
	
	// 是否放大
	private bool isZoomIn;
	
	// 等候缩小中
	private bool waitingZoomOut;
	
	// 延时时间，用于处理入场即调用ZoomOut接口
	private float delayTime;
	
	// Use this for initialization
	void Start()
	{
		// The FOV recorded here is the zoomed-out state every later zoom returns to.
		target = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetMainCamera();
		if (target != null) {
			// 截视场
			initFOV = target.fieldOfView;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		updateZoom(isZoomIn);
	}
	
	/// <summary>
	/// 摄像头放大和缩小
	/// </summary>
	/// <param name="isZoom">true 放大，false缩小</param>
	/// <param name="isLaunched">如果缩小，发射箭后为true， 没发射的情况下，要求视角弹回的速度比箭飞出去后视角弹回的速度慢。</param>
	public void Zoom(bool isZoom, bool isLaunched = false)
	{
		// 限时模式下，释放箭后，取消放大
		if (jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.WaveManager != null
		    && jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.WaveManager.GetCurrentWave().Mode == WaveMode.Snipe
		    && !isZoom) {
			return;
		}
		isZoomIn = isZoom;
		if (isZoomIn) {
			// 放大速度
			RenderingZoomDamping = Mathf.Abs((initFOV / ZoomLevel) - initFOV) / ZoomInSpeed;
			// 进入等待拉近的阶段
			delayTime = 0.01f;
		} else {
			// 视角收回的速度 : 0.8 * ZoomOutSpeed   射出箭后有更长的时间，视角收回较慢，视野的醉觉感更好
			float fovDeltaSpeed = isLaunched ? ZoomOutSpeed : 0.8f * ZoomOutSpeed;
			if (fovDeltaSpeed != 0) {
				RenderingZoomDamping = Mathf.Abs(target.fieldOfView - initFOV) / fovDeltaSpeed;
			} else {
				RenderingZoomDamping = 0f;
			}
			// 延时设置
			delayTime = ZoomOutDelay;

		}
		// 记录终止时间
		finalZoomTime = Time.realtimeSinceStartup + RenderingZoomDamping + delayTime;
		
		// 记录开始时间
		zoomStartTime = Time.realtimeSinceStartup + delayTime;
	}
	
	/// <summary>
	/// 具体缩放控制逻辑
	/// </summary>
	/// <param name="zoomIn">true 放大，false缩小</param>
	private void updateZoom(bool zoomIn)
	{
		if (target == null) {
			return;
		}
		
		// 抵消延时时间
		if (zoomStartTime > Time.realtimeSinceStartup) {
			return;
		}
		
		// 目标时间到达
		if (finalZoomTime <= Time.realtimeSinceStartup) {
			return;
		}
		
		float destFOV = zoomIn ? initFOV / ZoomLevel: initFOV;

		// The floor of 0.01 s avoids dividing by zero when Zoom computed no change.
		RenderingZoomDamping = Mathf.Max(RenderingZoomDamping, 0.01f);
		float percent = 1 - (finalZoomTime - Time.realtimeSinceStartup) / RenderingZoomDamping;
		// SmoothStep goes from the current FOV each frame, so the motion is eased toward destFOV.
		// It reaches destFOV as percent nears 1.
		target.fieldOfView = Mathf.SmoothStep(target.fieldOfView, destFOV, percent);
	}
}
