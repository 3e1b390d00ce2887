/*
 * Holds only a public arrow camera reference.
 */
using UnityEngine;

public class ak_LastShootComps : MonoBehaviour 
{
	public ak_ArrowCamera Camera;
}
