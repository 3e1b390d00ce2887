/*
 * Fixed-point vector with three decimal places, stored as ints for saving. It turns into text as
 * "V" followed by x,y,z. Example: (1.23456, -0.0015, 0) becomes x 1234, y -1, z 0 and
 * "V1234,-1,0".
 */
using System;
using UnityEngine;

// 自定义Vector3类型 的float 转换成 伪char类型，放宽目前给 存储用
[Serializable]
public class ak_Vector3 {
    private const string header = "V";
    public int x;
    public int y;
    public int z;

    public ak_Vector3() {
    }

    public ak_Vector3(Vector3 v) {
        // The int cast truncates toward zero, so -1.5 thousandths becomes -1.
        x = (int) (v.x*1000);
        y = (int) (v.y*1000);
        z = (int) (v.z*1000);
    }

    public ak_Vector3(string fakeString) {
        // Drops the one-character "V" header before splitting on commas.
        fakeString = fakeString.Substring(header.Length);
        string[] temp = fakeString.Split(new char[3] {',', ',', ','});
        x = int.Parse(temp[0]);
        y = int.Parse(temp[1]);
        z = int.Parse(temp[2]);
    }

    public float getRealX() {
        return x/1000f;
    }

    public float getRealY() {
        return y/1000f;
    }

    public float getRealZ() {
        return z/1000f;
    }

    public override string ToString() {
        return String.Format("{0}{1},{2},{3}", header, x, y, z);
    }

    public Vector3 ToVector3() {
        return new Vector3(getRealX(), getRealY(), getRealZ());
    }
}
