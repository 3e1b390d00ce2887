/*
 * Soldier variant with its navigation agent off after Awake and after every WakeUp; on death it
 * also notifies a parent ak_Enemy when one exists.
 */
using UnityEngine;
using jalriNor;
using jalriNor.Unity;

public class ak_SimpleDiverAI : ak_SimpleSoldierAINew {

    public ak_SimpleDiverAI()
		: base()
	{
		
	}
    protected override void Awake()
    {
        base.Awake();
        nav.enabled = false;
    }

    public override void WakeUp()
    {
        base.WakeUp();
        nav.enabled = false;
    }

    protected override void onAIDeath()
    {
        base.onAIDeath();
        //进入死亡状态后不应该再调用AI
        if (transform.parent.GetComponent<ak_Enemy>() != null)
        {
            transform.parent.GetComponent<ak_Enemy>().OnDeath(false);
        }
    }
}
