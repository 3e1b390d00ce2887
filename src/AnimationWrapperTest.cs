/*
 * Test scene for AnimationWrapper and the bow controller. Awake gathers every Animation under the
 * object. Start copies the shooting clip, limits the copy to the upper body and drops the run clip
 * one layer down. Buttons then drive those clips.
 */
using UnityEngine;

public class AnimationWrapperTest : MonoBehaviour {
    public AnimationWrapper animationController;
    public ak_BowController bowController;
    void Awake()
    {
        animationController = new AnimationWrapper();
        // Must run before Start, which relies on the array being set.
        animationController.Init(GetComponentsInChildren<Animation>());
    }
	// Use this for initialization
	void Start () {
	    // The copy must exist before a mixing transform or a play call can refer to
	    // "shootUpperBody".
	    animationController.AddClip("Enemy_M_assaultshoot_stand_01","shootUpperBody");
        // Only the spine subtree follows the shooting copy; the legs are left to the run clip.
        animationController.AddMixTransformWithPath("shootUpperBody" , @"Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1");
        // Putting run on layer -1 lets the layer-0 shooting copy override the upper body while
        // running.
        animationController.SetAniLayer("Enemy_M_assault_run_01",-1);
	}
	
	void OnGUI()
    {
        // Each button adds 40 before drawing, so the left column sits at y 120, 160, 200, 240 and
        // 280.
        int offsetY = 80;
        if(GUI.Button(new Rect(20,offsetY += 40,100,30),"play run"))
        {
            animationController.Play("Enemy_M_assault_run_01",WrapMode.Loop);
        }
        if(GUI.Button(new Rect(20,offsetY += 40,100,30),"play shooting"))
        {
            animationController.Play("shootUpperBody",WrapMode.Loop);
        }
        
        if(GUI.Button(new Rect(20,offsetY += 40,100,30),"stop shooting"))
        {
            animationController.StopAni("shootUpperBody");
        }
        if(GUI.Button(new Rect(20,offsetY += 40,100,30),"crossfade ani"))
        {
            animationController.SetAniWrapMode("Enemy_M_assault_run_01",WrapMode.Loop);
            animationController.SetAniWrapMode("shootUpperBody", WrapMode.Loop);
            // StopSameLayer lets the two fades coexist, since the clips sit on different layers.
            animationController.CrossFade("Enemy_M_assault_run_01", 0.3f, PlayMode.StopSameLayer);
            animationController.CrossFade("shootUpperBody", 0.3f, PlayMode.StopSameLayer);
        }
        if(GUI.Button(new Rect(20,offsetY += 40,100,30),"stop all ani"))
        {
            animationController.StopAllAni();
        }

        var rightX = Screen.width;
        // offsetY is 280 here, so the two bow buttons land at y 200 and 280, 150 pixels from the
        // right edge.
        if (GUI.Button(new Rect(rightX - 150, offsetY - 80, 100, 50), "bow draw"))
        {
            bowController.PlayDrawAni();
        }
        if (GUI.Button(new Rect(rightX - 150, offsetY, 100, 50), "bow release"))
        {
            bowController.PlayBowRelease();
        }
    }
}
