/*
 * Base reticle whose Start calls init once. Every other hook is an empty virtual method that
 * subclasses override as needed.
 */
using UnityEngine;

public class ak_UIReticle : MonoBehaviour
{
	
	void Start ()
	{
		init();
	}
	protected virtual void init()
	{
	}
	
	public virtual void SetActive(bool active)
	{
	}
	
	public virtual void EnterDraw()
	{
	}
	
	public virtual void Drawing(float percent)
	{
	}
	
	public virtual void ExitDraw()
	{
	}
	
	public virtual void FindEnemy(bool isFound)
	{

	}
}
