using UnityEngine;
using System.Collections.Generic;
using jalriNor.Unity;

/// <summary>
/// The in-game HUD: shoot (gaming_act), the special arrow switch (gaming_di2), the skill (gaming_ack_icon),
/// turn (gaming_turn) and pause (gaming_pause). Its wave, time and turn widgets are handed to ak_PlayingUIManager.
/// </summary>
public class ak_PlayingState : ak_NGUIPanelState
{
	public override void Init()
	{
		AddHolder(new ak_NGUIPrefabHolder("PlayingPanel"));
		ak_NGUIPrefabHolder holder = GetHolderByName("PlayingPanel");
		ak_PlayingUIManager ui = SingletonScript<ak_PlayingUIManager>.Instance;
		ui.LeftTimeLabel = holder.GetComponent<UILabel>("gaming_time");
		ui.WaveDescLabel = holder.GetComponent<UILabel>("gaming_wave");
		ui.TurnButton = holder.GetGameObject("gaming_turn");
	}

	/// <summary>
	/// The stage's carried special arrow types, in arrow_types order.
	/// </summary>
	List<int> specialArrows()
	{
		List<int> list = new List<int>();
		foreach (int type in SingletonScript<ak_InGameManager>.Instance.CurrentArrowList)
		{
			if (type != (int)ArrowType.NormalShot && !list.Contains(type)) list.Add(type);
		}
		return list;
	}

	public override void Reset(params object[] messages)
	{
		ak_InGameManager manager = SingletonScript<ak_InGameManager>.Instance;
		ak_NGUIPrefabHolder holder = GetHolderByName("PlayingPanel");
		holder.GetGameObject("gaming_specialArrow_icon").SetActiveRecursively(specialArrows().Count > 0);
		holder.GetGameObject("gaming_ack").SetActiveRecursively(manager.CurrentSkill.type != SkillType.None);
		holder.GetGameObject("gaming_turn").SetActiveRecursively(false);
	}

	public override void OnClick(GameObject go, object obj)
	{
		ak_InGameManager manager = SingletonScript<ak_InGameManager>.Instance;
		switch (go.name)
		{
		case "gaming_di2":
			// Each tap selects the next special arrow the stage carries, and the normal arrow after the last.
			List<int> specials = specialArrows();
			int next = specials.IndexOf((int)manager.CurrentArrowType) + 1;
			manager.SwitchToArrowAt(next < specials.Count ? specials[next] : (int)ArrowType.NormalShot);
			GetHolderByName("PlayingPanel").GetComponent<UISprite>("gaming_specialArrow_icon").spriteName = "arrow" + (int)manager.CurrentArrowType;
			break;
		case "gaming_ack_icon":
			ak_SkillInfo skill = manager.CurrentSkill;
			if (!manager.CanUseSkill() || !skill.Use())
				return;
			float duration = 2.8f;
			ak_BreathingEffect breathing = ak_CameraManager.Instance.EffectCamera.GetComponentInChildren<ak_BreathingEffect>();
			if (skill.type == SkillType.SlowMotion)
			{
				// Breath holding slows the world and shows the breathing effect; drawing and flight keep real time.
				duration = 5f;
				Time.timeScale = 0.3f;
				breathing.BreathingStart();
			}
			else
			{
				manager.player.GetComponent<ak_PlayerMoveController>().Defend();
			}
			SingletonScript<Handler>.Instance.HandleDelay((message) =>
			{
				if (skill.type == SkillType.SlowMotion)
				{
					breathing.BreathingEnd();
					if (manager.IsPlaying())
						Time.timeScale = 1;
				}
				skill.SkillEnd();
			}, duration, true);
			break;
		case "gaming_turn":
			manager.WaveManager.TurnToNextPoint();
			break;
		case "gaming_pause":
			if (manager.IsPlaying())
				DoodleLegion.Instance.UINext<ak_PauseState>();
			break;
		}
	}
}
