/*
 * Four-line crosshair whose lines close in as the draw progresses. init shortens the lines and
 * places each 256 units from the centre. Drawing moves them toward 128 units according to percent,
 * and ExitDraw puts them back at 256.
 */
using UnityEngine;

public class ak_Reticle : ak_UIReticle
{
	public GameObject LeftLine;
	public GameObject RightLine;
	public GameObject TopLine;
	public GameObject BottomLine;
    private UISprite leftSp;
    private UISprite rightSp;
    private UISprite topSp;
    private UISprite bottomSp;
	
	private float lineLengthScale = 0.5f;
	private float maxOffset = 256f;
	private float minOffset = 128f;
	
	protected override void init ()
	{
		base.init ();
		// Horizontal lines are halved along x and vertical lines along y, so each line keeps its
		// thickness.
		LeftLine.transform.localScale = new Vector3(lineLengthScale, 1, 1);
		RightLine.transform.localScale = new Vector3(lineLengthScale, 1, 1);
		TopLine.transform.localScale = new Vector3(1, lineLengthScale, 1);
		BottomLine.transform.localScale = new Vector3(1, lineLengthScale, 1);
		LeftLine.transform.localPosition = new Vector3(-maxOffset, 0, 0);
		RightLine.transform.localPosition = new Vector3(maxOffset, 0, 0);
		TopLine.transform.localPosition = new Vector3(0, maxOffset, 0);
		BottomLine.transform.localPosition = new Vector3(0, -maxOffset, 0);

        leftSp = LeftLine.GetComponent<UISprite>();
        rightSp = RightLine.GetComponent<UISprite>();
        topSp = TopLine.GetComponent<UISprite>();
        bottomSp = BottomLine.GetComponent<UISprite>();
	}
	
	public override void Drawing (float percent)
	{
		// Mathf.Lerp clamps percent to the range 0 to 1. For example, percent 0.5 gives 192, so
		// the left line sits at x -192 and the top line at y 192.
		float offset = Mathf.Lerp(maxOffset, minOffset, percent);
		LeftLine.transform.localPosition = new Vector3(-offset, 0, 0);
		RightLine.transform.localPosition = new Vector3(offset, 0, 0);
		TopLine.transform.localPosition = new Vector3(0, offset, 0);
		BottomLine.transform.localPosition = new Vector3(0, -offset, 0);
	} 
	
	public override void ExitDraw()
	{
		LeftLine.transform.localPosition = new Vector3(-maxOffset, 0, 0);
		RightLine.transform.localPosition = new Vector3(maxOffset, 0, 0);
		TopLine.transform.localPosition = new Vector3(0, maxOffset, 0);
		BottomLine.transform.localPosition = new Vector3(0, -maxOffset, 0);
    }

    public override void FindEnemy(bool isFound)
    {
    }

}
