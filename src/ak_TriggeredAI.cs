/*
 * AI controller that moves through its nav agent. On wake-up it starts its event loop and becomes
 * a child of its parent entity's transform when one is found. A hit either interrupts events and
 * switches to attack, or only enters the Hit state.
 */
using UnityEngine;

public class ak_TriggeredAI : ak_AIControllerBase<CharacterStateEnum> {
	public bool ShouldFightBackWhileHit = false;
    protected ak_AIEventsAgent eventAgent = null;
    public float WalkSpeed = 0.5f;
    public float MoveSpeed = 2;
    
    protected override void Awake()
    {
        base.Awake();
        eventAgent = GetComponent<ak_AIEventsAgent>();
    }

    public override void WakeUp()
    {
        base.WakeUp();
        if (null != eventAgent)
        {
            eventAgent.StartEventsLoop();
        }
        var parentAgent = jalriNor.Unity.SingletonScript<ak_InGameManager>.Instance.GetEntityById(entity.ParentEntityId);
        if(null != parentAgent)
        {
            this.transform.parent = parentAgent;
        }
    }

    public void SetMoveTarget(Vector3 target, bool isWalk = false) { 
        // Speed is chosen on each call, so a walk order followed by a run order changes pace.
        nav.speed = isWalk ? WalkSpeed : MoveSpeed;
        nav.SetDestination(target);
    }

    public bool ReachedGoal()
    {
        // Reads the agent's current path, so it means "arrived" only after SetMoveTarget has set
        // one and the path is no longer pending.
        return !nav.pathPending && nav.remainingDistance <= nav.stoppingDistance;
    }

	public void StopNavigation(){
		if (this.nav != null && this.nav.enabled) {
			this.nav.Stop();
		}
	}

	public virtual void HittedEffect(){
        // Dead entities ignore hits.
        if (entity.IsDead())
        {
            return;
        }
		if (ShouldFightBackWhileHit) {
            if (null != eventAgent)
            {
                eventAgent.StopEventsLoop();
            }
			// The state is reset to Hit before changing to Attack.
			this.ResetState(CharacterStateEnum.Hit);
			this.ChangeState(CharacterStateEnum.Attack);
		} else {
			this.ResetState(CharacterStateEnum.Hit);
		}
	}
}
