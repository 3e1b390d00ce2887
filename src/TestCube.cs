/*
 * On Start, logs the cube's world TRS matrix before and after moving it under the sibling named
 * "ground".
 */
using UnityEngine;

public class TestCube : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // If no child called "ground" exists, Find returns null and the later assignment detaches
        // the cube to the scene root.
        Transform father = transform.parent.Find("ground");//把ground 作为这个cube的父对象
        Quaternion rawRotation = transform.rotation;//得到原始旋转值
        Matrix4x4 mat44 = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);//保存位置和大小
        Debug.Log(mat44);
        transform.parent = father;
        mat44 = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale);//保存位置和大小
        Debug.Log(mat44);
	}
}
