/*
 * Shows an arrow count as "x" followed by the number; Int32.MaxValue is displayed as x999 instead
 * of its full digits.
 */
using System;
using UnityEngine;

public class ak_ArrowButton : MonoBehaviour
{
    public ArrowType Type;
    public GameObject fore;
    public UISprite di;
    public UISprite lightState;
    public GameObject ArrowNumLabel;

    private int arrowNum;

    public void SetArrowNum(int num)
    {
        string text = "x" + num;
        if(num == Int32.MaxValue)
        {
            text = "x" + 999;
        }
        arrowNum = num;
        ArrowNumLabel.GetComponent<UILabel>().text = text;
    }
}
