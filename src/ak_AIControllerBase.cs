/*
 * Base for enemy controllers keyed by an enum. Awake finds the player by tag, gathers the child
 * animations and weapons, and builds one cached ControllerFSMState per enum value. The FSMMachine
 * calls back through the IFSMStateHandler hooks, and only OnEnter and OnExit do work: they return
 * the subclass's StateEnter or StateExit coroutine for the cached state. ChangeState and
 * ResetState run the machine's transition through runTransition, started by name so it can be
 * stopped. Subclasses override the State methods and use the weapon, animation and facing helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.FSM;

/// <summary>
/// Enemy state machine: a change runs StateExit of the old state then StateEnter of the new one as a
/// coroutine, a change to the current state runs StateContinue, and StateUpdate runs every frame.
/// </summary>
public abstract class ak_AIControllerBase<TEnum> : MonoBehaviour, IFSMStateHandler<ak_AIControllerBase<TEnum>, TEnum>
    where TEnum : struct, IComparable, IFormattable, IConvertible
{
    public class ControllerFSMState : FSMState<ak_AIControllerBase<TEnum>, TEnum>
    {
    }

    public class DelayParams
    {
        public float Time;
        public Action Callback;
    }

    [HideInInspector]
    public TEnum currentEnum;
    [HideInInspector]
    public NavMeshAgent nav;
    [HideInInspector]
    public ak_EnemyWeapon weapon;
    protected ak_BaseGameEntity entity;
    protected Transform player;
    protected Animation[] animations;
    protected AnimationWrapper animationController;
    protected FSMMachine<ak_AIControllerBase<TEnum>, TEnum> fsmMachine;
    /// <summary>
    /// One object per enum value, reused on every visit. ChangeState writes new messageParams into
    /// it when the request is for the current state.
    /// </summary>
    private Dictionary<TEnum, ControllerFSMState> states;
    /// <summary>
    /// The first weapon found among the children in Awake. ChooseWeapon copies it into the public
    /// weapon field.
    /// </summary>
    private ak_EnemyWeapon mainWeapon;

    public ak_EnemyWeapon MainWeapon
    {
        get { return mainWeapon; }
    }

    protected virtual void Awake()
    {
        entity = GetComponent<ak_BaseGameEntity>();
        nav = GetComponent<NavMeshAgent>();
        // An object tagged Player must exist when Awake runs; otherwise .transform is read from
        // null and throws.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animations = GetComponentsInChildren<Animation>();
        animationController = new AnimationWrapper(animations);
        // Each weapon takes its range, damage, hit rate and timings from its EnemyWeaponConfig row.
        foreach (ak_EnemyWeapon w in GetComponentsInChildren<ak_EnemyWeapon>())
        {
            w.Init(ak_GameData.Instance.GetEnemyWeaponInfo(w.WeaponId));
            // Keeps the first weapon in child order. Later weapons are still initialised but never
            // become MainWeapon.
            if (mainWeapon == null) mainWeapon = w;
        }
        fsmMachine = new FSMMachine<ak_AIControllerBase<TEnum>, TEnum>(this);
        states = new Dictionary<TEnum, ControllerFSMState>();
        // Every enum value becomes a state, so the machine covers the whole enum without the
        // subclass listing the values.
        foreach (TEnum e in Enum.GetValues(typeof(TEnum)))
        {
            ControllerFSMState s = new ControllerFSMState();
            s.enumValue = e;
            states[e] = s;
            fsmMachine.AddState(s);
        }
    }

    protected virtual void Update()
    {
        // There is no current state before the first ChangeState, so StateUpdate is not called
        // until then.
        if (fsmMachine.CurrentState != null)
        {
            StateUpdate((ControllerFSMState)fsmMachine.CurrentState);
        }
    }

    public virtual void WakeUp()
    {
    }

    public void ChangeState(TEnum state, params object[] messageParams)
    {
        // A request for the current state stores the new messages and runs StateContinue, without
        // StateExit or StateEnter. That coroutine is started directly rather than through
        // runTransition, so ResetState does not stop it.
        if (fsmMachine.CurrentState != null && fsmMachine.CurrentEnum.Equals(state))
        {
            states[state].messageParams = messageParams;
            StartCoroutine(StateContinue(states[state]));
            return;
        }
        // Starting by name lets ResetState's StopCoroutine find the transition. A second
        // ChangeState while a transition is still running starts another one alongside it.
        StartCoroutine("runTransition", fsmMachine.ChangeState(state, messageParams));
    }

    /// <summary>
    /// Stops the transitions still running and enters the state again, even if it is the current one.
    /// </summary>
    public void ResetState(TEnum state, params object[] messageParams)
    {
        // Stops every coroutine started under this name on this behaviour before starting the new
        // transition.
        StopCoroutine("runTransition");
        StartCoroutine("runTransition", fsmMachine.ChangeState(state, messageParams));
    }

    protected IEnumerator runTransition(IEnumerator transition)
    {
        // Steps the machine's enumerator by hand and passes each value it yields to Unity
        // unchanged. The transition therefore spreads across frames exactly as its hooks yield.
        while (transition.MoveNext())
        {
            yield return transition.Current;
        }
    }

    public virtual IEnumerator StateEnter(ControllerFSMState state)
    {
        yield break;
    }

    public virtual IEnumerator StateContinue(ControllerFSMState state)
    {
        yield break;
    }

    public virtual IEnumerator StateExit(ControllerFSMState state)
    {
        yield break;
    }

    public virtual void StateUpdate(ControllerFSMState state)
    {
    }

    /// <summary>
    /// The Pre and Post hooks return no coroutine, so they add no work to a transition.
    /// </summary>
    public IEnumerator PreEnter(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> previous, params object[] messageParams)
    {
        return null;
    }

    public IEnumerator OnEnter(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> previous, params object[] messageParams)
    {
        // Gives the subclass the cached state object for this enum value.
        return StateEnter(states[enumValue]);
    }

    public IEnumerator PostEnter(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> previous, params object[] messageParams)
    {
        return null;
    }

    public IEnumerator PreExit(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> next, params object[] messageParams)
    {
        return null;
    }

    public IEnumerator OnExit(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> next, params object[] messageParams)
    {
        return StateExit(states[enumValue]);
    }

    public IEnumerator PostExit(TEnum enumValue, FSMState<ak_AIControllerBase<TEnum>, TEnum> next, params object[] messageParams)
    {
        return null;
    }

    public void ChooseWeapon()
    {
        weapon = MainWeapon;
    }

    /// <summary>
    /// A null target means the player.
    /// </summary>
    public bool CanAttack(Transform target)
    {
        // Each of these gives false before the range test runs: a null weapon (ChooseWeapon not
        // yet called, or no weapon child), a weapon that is not ready, or a dead entity.
        return weapon != null && weapon.IsReady && !entity.IsDead() && weapon.TargetInRange(target != null ? target : player);
    }

    public virtual void StopWeaponAni()
    {
    }

    public void playAni(string aniName, WrapMode wrapMode)
    {
        animationController.Play(aniName, wrapMode);
    }

    /// <summary>
    /// The clip's length, 0 when no animation has it.
    /// </summary>
    public float AnimLength(string aniName)
    {
        foreach (Animation a in animations)
        {
            // The first Animation that holds the clip decides the result. The length is the clip's
            // length in seconds.
            if (a.GetClip(aniName) != null) return a[aniName].length;
        }
        return 0f;
    }

    public void LookAtPlayer()
    {
        // The target keeps this object's own height, so the enemy turns only about the vertical
        // axis and does not tilt.
        transform.LookAt(new Vector3(player.position.x, transform.position.y, player.position.z));
    }
}
