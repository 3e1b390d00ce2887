/*
 * Drives a vehicle enemy from its state machine: entering Move spins every child wheel and starts
 * the engine sound, leaving Walk or Move stops both, and entering Dead hides the object after
 * three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using jalriNor.Unity;

public class ak_SimpleCarAI : ak_TriggeredAI {
    private ak_VehicleWheel[] wheels;

	public ak_SimpleCarAI()
	{
		
	}
	
    protected override void Awake()
	{
		base.Awake();
		wheels = GetComponentsInChildren<ak_VehicleWheel>();
	}
	
	public override void WakeUp()
	{
		base.WakeUp();
		ResetState(CharacterStateEnum.Idle);
	}
	
	public override IEnumerator StateEnter(ControllerFSMState state)
	{
		// Once the machine has reached Dead, later state entries are ignored.
		if (fsmMachine.LastEnum == CharacterStateEnum.Dead){ yield break; }

        currentEnum = state.enumValue;
        switch (state.enumValue)
        {
            case CharacterStateEnum.Walk:
                break;
			case CharacterStateEnum.Move:
				activeWheels(true);
				break;
            case CharacterStateEnum.Dead:
				yield return new WaitForSeconds(3f);
				gameObject.SetActiveRecursively(false);
				break;
        }
	}
	
    public override IEnumerator StateExit(ControllerFSMState state)
    {
        switch (state.enumValue)
        {
            case CharacterStateEnum.Walk:
				activeWheels(false);
                break;
			case CharacterStateEnum.Move:
				// Move exits share the Walk branch, so both stop the wheels and the sound.
				goto case CharacterStateEnum.Walk;
		}
		yield return null;
    }
	
	/// <summary>
	/// Left empty, so hits produce no visual reaction and the base version is not run.
	/// </summary>
	public override void HittedEffect()
	{
		
	}

	private void activeWheels(bool active)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].Rotate = active;
		}
		
		if (active)
		{
			SingletonScript<SoundManager>.Instance.PlayEffect("enemy_jeep", false);
			
		}
		else
		{
			SingletonScript<SoundManager>.Instance.StopEffect("enemy_jeep");
		}
	}
}
