/*
 * Runs a designer-set list of scripted events on an AI character as a coroutine, and converts that
 * list to and from LitJson data. The events are moves, attacks, waits, animations and nested event
 * lists. StartEventsLoop restarts eventsLoop, which passes each entry of Events in order to
 * handleEvent; handleEvent drives the triggered AI's state and navigation and waits until a goal
 * is reached, a duration passes or a sub-agent finishes. StopEventsLoop halts the loop, stops
 * sub-agents recursively, ends any side attack patrol and stops navigation. The export methods
 * write events and AI settings as JSON objects keyed "0", "1" and so on, and the static Generate
 * overloads build an enemy from such data, with its events, waypoint objects and sub-agents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using jalriNor.Excel;


/*
 *  This is a interface class to trigger AI.
 *  It implements a few common events which can be
 *  decalared in editor.
 *  Use it on an AI character which will play event during
 *  an enter a trigger.
 */
public class ak_AIEventsAgent : MonoBehaviour
{
	[HideInInspector] public GameObject AttackTarget;
	[HideInInspector] public ak_PatrolRoute AttackPath;
	/// <summary>
	/// Played in array order by eventsLoop; a SubEvents entry carries its own agent, whose whole
	/// list plays inside that one step.
	/// </summary>
	public ak_EntityEvent[] Events;
	/// <summary>
	/// When true, eventsLoop starts again from the first event one frame after the last; when false
	/// the agent disables itself after one pass.
	/// </summary>
	public bool IsEventsLoop;
	[HideInInspector]
	public ak_TriggeredAI triggeredAI;
	/// <summary>
	/// False while a pass runs; set true by StopEventsLoop or when eventsLoop ends, and read
	/// through Finished by a parent agent waiting on a SubEvents step.
	/// </summary>
	bool finished = false;
	int currentIndex = 0;
	float eventStartTime;
	float eventTimer;
	protected ak_BaseGameEntity entity;
	/// <summary>
	/// Set by changeAIState when the AI is in Hit right after a change; this class only ever sets
	/// it.
	/// </summary>
	[HideInInspector]
	public bool ChangeStateDirty;
	/// <summary>
	/// The points of the side attack patrol now running, null when none runs; a patrol whose list
	/// is no longer this one ends.
	/// </summary>
	List<Vector3> sideAttackPoints;
	/// <summary>
	/// Static, so waypoint names p0, p1, ... keep counting across all agents and loads until
	/// ResetWayPointId.
	/// </summary>
	private static int wayPointId = 0;
	
	/// <summary>
	/// Sub-agents built by generateEvent sit on a child object with no entity, so the entity and
	/// the AI are taken from the parent transform in that case.
	/// </summary>
	protected virtual void Awake() 
	{
		entity = GetComponent<ak_BaseGameEntity>();
		
		finished = false;
		if(entity != null)
		{
			triggeredAI = GetComponent<ak_TriggeredAI>();
		}
		else
		{
			entity = transform.parent.GetComponent<ak_BaseGameEntity>();
			triggeredAI = transform.parent.GetComponent<ak_TriggeredAI>();
		}
	}
	
	public void StartEventsLoop()
	{
		// Stopping first cancels a running pass, its sub-agents and any side patrol, so a restart
		// never leaves two loops running.
		StopEventsLoop();
		
		// StopEventsLoop has just set finished to true; without this reset a parent polling
		// Finished would treat the agent as done before it starts.
		finished = false;
		// Started by name so the StopCoroutine call with the same string can stop it.
		StartCoroutine("eventsLoop");
	}
	
	public void  StopEventsLoop() {
		eventTimer = (Time.time - eventStartTime);
		// Recurses into nested agents so a whole tree of SubEvents stops together.
		for (int i = 0; i < Events.Length; i++) {
			if (Events[i].Type == EntityEventType.SubEvents && Events[i].SubAgent != null) {
				Events[i].SubAgent.StopEventsLoop();
			}
		}
		StopCoroutine("eventsLoop");
		// A running multiPointLoopAttack compares its list with this field, so clearing it ends
		// that patrol at its next check.
		sideAttackPoints = null;
		if (triggeredAI != null) 
			triggeredAI.StopNavigation();
		finished = true;
	}
	
	public bool Finished()
	{
		return finished;
	}
	
	IEnumerator eventsLoop() 
	{
		yield return null;
		while (true) {
			int eventIndex = 0;
			while(eventIndex < Events.Length)
			{
				// Death ends the current pass; if IsEventsLoop is set, the outer loop still comes
				// back each frame and breaks here again.
				if (entity.IsDead()) {
					break;
				}
				// handleEvent is stepped by hand and each value it yields is passed up, so waits
				// such as WaitForSeconds still reach Unity while this single coroutine keeps the
				// order, and stopping eventsLoop also stops the running event.
				IEnumerator e = handleEvent(Events[eventIndex]);
				while(e.MoveNext())
				{
					yield return e.Current;
				}
				eventIndex ++;
			}
			if (!IsEventsLoop) {
				break;
			}
			// With an empty Events array this is the only yield, so a looping agent spends one
			// frame per pass instead of spinning within a frame.
			yield return null;
		}
		// Disables this component and marks the agent done, which lets a parent SubEvents step
		// move on.
		enabled = false;
		finished = true;
	}
	
	/// <summary>
	/// Each case sends commands to triggeredAI and yields until the event is over; every path ends
	/// with the extra frame at the bottom except a MoveToRamdomTarget that finds no point.
	/// </summary>
	protected virtual IEnumerator handleEvent(ak_EntityEvent entityEvent)
	{
		switch (entityEvent.Type) 
		{
		case EntityEventType.Move:
		case EntityEventType.Walk: 
		{
			// The position is read once, so a MoveTarget moved during the walk is not followed.
			Vector3 target = entityEvent.MoveTarget.position;
			bool showSymbol = false;
			if (entityEvent.Type == EntityEventType.Move) {
				changeAIState(CharacterStateEnum.Move);
			}else {
				changeAIState(CharacterStateEnum.Walk);
				showSymbol = true;
			}
			triggeredAI.SetMoveTarget(target, showSymbol);
			yield return null;
			yield return null;
			while(!entity.IsDead() && !triggeredAI.ReachedGoal())
			{
				yield return null;
			}
			// Runs after arrival and after death alike, so a dead entity is not left navigating.
			triggeredAI.StopNavigation();
		} break;
		case EntityEventType.MoveToRamdomTarget:
		{
			// Expects the AI's parent to hold an ak_EnemySpawnPoint and the entity to be an
			// ak_Enemy.
			ak_EnemySpawnPoint sp = triggeredAI.transform.parent.GetComponent<ak_EnemySpawnPoint>();
			Transform targetPoint = sp.GetValidTarget((ak_Enemy)entity);
			if (targetPoint == null) {
				Debug.LogError("There is no enough target point for RandomMove");
				// Ends without the final frame, so the next event starts in this same frame.
				yield break;
			}
			Vector3 target = targetPoint.position;
			changeAIState(CharacterStateEnum.Move);
			triggeredAI.SetMoveTarget(target, false);
			yield return null;
			while(!triggeredAI.ReachedGoal() && !entity.IsDead())
			{
				yield return null;
			}
			triggeredAI.StopNavigation();
		} break;
		case EntityEventType.Attack: 
		{
			// The attack itself is left to the AI; this step only holds the list for Duration
			// seconds.
			triggeredAI.ResetState(CharacterStateEnum.Attack);
			yield return new WaitForSeconds(entityEvent.Duration);
		} break;
		// Starts a separate coroutine that is not waited on, so this event ends at once and the
		// patrol between the current position and 3 units to the left keeps going until the
		// entity dies or StopEventsLoop runs; a pass that finds it running starts no other.
		case EntityEventType.LeftSideAttackLoop:
		{
			triggeredAI.LookAtPlayer();
			var startPoint = transform.position;
			// With the agent at (0,0,0) facing +z, transform.right is (1,0,0), giving the points
			// (0,0,0) and (-3,0,0).
			var targetPoint = startPoint - 3f*transform.right;
			if (sideAttackPoints == null)
				StartCoroutine(multiPointLoopAttack(sideAttackPoints = new List<Vector3>{startPoint,targetPoint},3f));
		} break;
		case EntityEventType.RightSideAttackLoop:
		{
			triggeredAI.LookAtPlayer();
			var startPoint = transform.position;
			// Mirrors the left case: the same pose gives (0,0,0) and (3,0,0).
			var targetPoint = startPoint + 3f*transform.right;
			if (sideAttackPoints == null)
				StartCoroutine(multiPointLoopAttack(sideAttackPoints = new List<Vector3>{startPoint,targetPoint},3f));
		} break;
		case EntityEventType.Defend: 
		{
			// Calls the AI directly rather than changeAIState, so ChangeStateDirty is not set
			// here; the two animation cases do the same.
			triggeredAI.ChangeState(CharacterStateEnum.Crouch);
			yield return new WaitForSeconds(entityEvent.Duration);
		}break;
		case EntityEventType.PlayAnimation:
		{
			// Param holds the animation name; PlayRandomIdle below runs identical code.
			var AnimName = entityEvent.Param;
			triggeredAI.ChangeState(CharacterStateEnum.PlayAnimation, AnimName);
			yield return new WaitForSeconds(entityEvent.Duration);
		}break;
		case EntityEventType.PlayRandomIdle:
		{
			var AnimName = entityEvent.Param;
			triggeredAI.ChangeState(CharacterStateEnum.PlayAnimation, AnimName);
			yield return new WaitForSeconds(entityEvent.Duration);
		}break;
		case EntityEventType.Delay: 
		{
			changeAIState(CharacterStateEnum.Idle);
			yield return new WaitForSeconds(entityEvent.Duration);
		} break;
		case EntityEventType.SubEvents: {
			if (entityEvent.SubAgent != null) {
				// Activates the sub-agent's object first, since Unity cannot start a coroutine on
				// an inactive object.
				entityEvent.SubAgent.gameObject.SetActiveRecursively(true);
				entityEvent.SubAgent.StartEventsLoop();
				yield return null;
				// The step lasts until the sub-agent's pass ends or this entity dies, and Finished
				// is first polled one frame after the start.
				while (!entityEvent.SubAgent.Finished() && !entity.IsDead()) {
					yield return null;
				}
			}
		} break;
		}
		yield return null;
	}
	
	/// <summary>
	/// Alternates between attacking in place for attackTime seconds and moving to the next point;
	/// each wait re-checks death and whether list is still sideAttackPoints, so StopEventsLoop or
	/// death ends it.
	/// </summary>
	private IEnumerator multiPointLoopAttack(List<Vector3> list,float attackTime)
	{
		if(triggeredAI != null && !entity.IsDead())
		{
			int index = 0;
			while(!entity.IsDead() && list == sideAttackPoints)
			{
				changeAIState(CharacterStateEnum.Attack);
				yield return new WaitForSeconds(attackTime);
				
				// With two points index goes 0 to 1, then back to 0, so the first move is to the
				// second point.
				index = index == list.Count-1 ? 0 : ++index;
				var target = list[index];
				
				if(triggeredAI != null && !entity.IsDead() && list == sideAttackPoints)
				{
					changeAIState(CharacterStateEnum.Move);
					triggeredAI.SetMoveTarget(target, false);
					yield return null;
					while(!triggeredAI.ReachedGoal() && !entity.IsDead() && list == sideAttackPoints)
					{
						yield return null;
					}
					// Also runs when the wait ended because the patrol was cancelled or the entity
					// died.
					triggeredAI.StopNavigation();
				}
			}
		}
		
	}
	
	public void changeAIState(CharacterStateEnum state)
	{
		triggeredAI.ChangeState(state);
		// Reads the AI's state after the request, so the flag reflects where the AI actually ended
		// up.
		if(triggeredAI.currentEnum == CharacterStateEnum.Hit)
		{ 
			ChangeStateDirty = true;
		}
	}
	
	/// <summary>
	/// Produces {"events": {"0": {...}, "1": {...}}, "is_loop": 0 or 1}; an empty list gives
	/// "events": null and no "is_loop" key, which initEnemyWithEvents reads as false.
	/// </summary>
	public string MakeEventsJson() {
		ak_AIEventsAgent obj = GetComponent<ak_AIEventsAgent>();
		if (obj == null) {
			Debug.LogError("Select a ak_AIEventsAgent entity first!");
			return string.Empty;
		}
		ak_EntityEvent[] es = obj.Events;
		JsonData data = new JsonData();
		if (es.Length == 0) {
			data["events"] = null;
		}
		else {
			data["events"] = new JsonData();
			for(int i = 0; i < es.Length; i++){
				data["events"][i.ToString()] = event2JsonData(es[i]);
			}
			data["is_loop"] = obj.IsEventsLoop ? 1 : 0;
		}
		return data.ToJson();
	}
	
	/// <summary>
	/// Writes the keys initEnemyWithMore reads back (fight_back, move_speed, walk_speed,
	/// attack_target_id, parent_entity) plus start_health, which initEnemyWithMore does not read.
	/// </summary>
	public string MakeReservedField() {
		ak_AIEventsAgent aiObj = GetComponent<ak_AIEventsAgent>();
		if (aiObj == null) {
			Debug.LogError("Select a ak_AIEventsAgent entity first!");
			return string.Empty;
		}
		JsonData data = new JsonData();
		ak_BaseGameEntity enObj = GetComponent<ak_BaseGameEntity>();
		ak_TriggeredAI aiAI = null;
		// Same lookup as Awake: the AI is taken from the parent when this object has no entity.
		if (enObj != null) {
			aiAI = GetComponent<ak_TriggeredAI>();
		}
		else {
			aiAI = transform.parent.GetComponent<ak_TriggeredAI>();
		}
		if (aiAI != null) {
			data["fight_back"] = aiAI.ShouldFightBackWhileHit ? 1 : 0;
			data["move_speed"] = aiAI.MoveSpeed;
			data["walk_speed"] = aiAI.WalkSpeed;
		}
		
		// Requires an ak_Enemy on this object.
		data["attack_target_id"] = GetComponent<ak_Enemy>().AttackTargetId;
		
		// Loading stores this value as ParentEntityId.
		ak_BaseGameEntity e = transform.parent.GetComponent<ak_BaseGameEntity>();
		if (e != null) {
			data["parent_entity"] = e.SpawnItemConfig.id;
		}
		if (GetComponent<ak_EnemyHealth>() != null) {
			data["start_health"] = GetComponent<ak_EnemyHealth>().StartingHealth;
		}
		return data.ToJson();
	}
	
	/// <summary>
	/// Same event layout as MakeEventsJson plus prefab_url, position and rotation, the form the
	/// JsonData Generate overload reads; is_loop is always written here because that overload reads
	/// it without checking.
	/// </summary>
	public JsonData ExportEventsAsJsonData()
	{
		ak_AIEventsAgent obj = GetComponent<ak_AIEventsAgent>();
		if(obj == null) {
			Debug.LogError("Select a ak_AIEventsAgent entity first!");
			return null;
		}
		ak_EntityEvent[] es = obj.Events;
		JsonData data = new JsonData();
		data["prefab_url"] = GetComponent<ak_Enemy>().SpawnItemConfig.prefab_url;
		data["position"] = new ak_Vector3(transform.position).ToString();
		data["rotation"] = new ak_Vector3(transform.eulerAngles).ToString();
		if (es.Length == 0)
		{
			data["events"] = null;
		}
		else
		{
			data["events"] = new JsonData();
			for (int i = 0; i < es.Length; i++)
			{
				data["events"][i.ToString()] = event2JsonData(es[i]);
			}
		}
		data["is_loop"] = obj.IsEventsLoop ? 1 : 0;

		if (triggeredAI != null) {
			data["fight_back"] = triggeredAI.ShouldFightBackWhileHit ? 1 : 0;
		}
		return data;
	}
	
	private JsonData event2JsonData(ak_EntityEvent e)
	{
		JsonData d = new JsonData();
		d["type"] = (int)e.Type;
		d["duration"] = e.Duration;
		d["param"] = e.Param;
		// generateEvent makes a waypoint object only for a non-empty move_target, so an unset
		// target round-trips as none.
		d["move_target"] = e.MoveTarget == null ? string.Empty : new ak_Vector3(e.MoveTarget.position).ToString();
		// Nested lists are written recursively under "subevents" with their own is_loop; a
		// SubEvents entry without an agent gets neither key.
		if (e.Type == EntityEventType.SubEvents && e.SubAgent != null) {
			d["subevents"] = new JsonData();
			for (int i = 0; i < e.SubAgent.Events.Length; i++) {
				d["subevents"][i.ToString()] = event2JsonData(e.SubAgent.Events[i]);
			}
			d["is_loop"] = e.SubAgent.IsEventsLoop ? 1 : 0;
		}
		return d;
	}
			
	public static void ResetWayPointId()
	{
		wayPointId = 0;
	}
	
	/// <summary>
	/// Missing position keeps the parent's position and missing rotation is identity; the enemy is
	/// returned inactive under parent, so activating it is left to the caller.
	/// </summary>
	public static ak_Enemy Generate(JsonData data, int index, Transform parent) 
	{
		Vector3 pos = parent.position;
		Quaternion rot = Quaternion.identity;
		if (data.Keys.Contains("position")) {
			pos = new ak_Vector3(data["position"].ToString()).ToVector3();
		}
		if (data.Keys.Contains("rotation")) {
			rot.eulerAngles = new ak_Vector3(data["rotation"].ToString()).ToVector3();
		}
		string path = "Prefabs/" + data["prefab_url"].ToString();
		ak_Enemy enemy = ak_ResourcesProvider.InstantiateComponent<ak_Enemy>(path);
		enemy.gameObject.SetActiveRecursively(false);
		enemy.transform.parent = parent;
		enemy.transform.position = pos;
		enemy.transform.rotation = rot;
		enemy.SpawnItemConfig.prefab_url = data["prefab_url"].ToString();

		ak_AIEventsAgent eventAgent = enemy.GetComponent<ak_AIEventsAgent>();
		if (eventAgent != null) {
			if (data.Keys.Contains("fight_back")) {
				ak_TriggeredAI aiModel = enemy.GetComponent<ak_TriggeredAI>();
				aiModel.ShouldFightBackWhileHit = (data["fight_back"].ToString() != "0");
			}
			eventAgent.triggeredAI = enemy.GetComponent<ak_TriggeredAI>();
			if (data.Keys.Contains("events") && data["events"] != null) {
				eventAgent.Events = new ak_EntityEvent[data["events"].Count];
				// Waypoints of this enemy go under a holder named from index, e.g. WayPoints2 for
				// index 2, placed beside the enemy.
				GameObject waypoints = new GameObject(string.Format("WayPoints{0}", index));							
				waypoints.transform.parent = parent;
				for (int i = 0; i < eventAgent.Events.Length; i++) {
					// Entries are read by the string keys "0" to Count-1 that event2JsonData's
					// callers write.
					eventAgent.Events[i] = generateEvent(data["events"][i.ToString()], i, enemy.transform, waypoints.transform);
				}
			}
			eventAgent.IsEventsLoop = data["is_loop"].ToString() != "0";
		}
		return enemy;
	}

	public static ak_Enemy Generate(SpawnItemConfig itemConfig, int index, Transform parent) 
	{
		string url = itemConfig.prefab_url;
		// On devices below high or mid system level every enemy uses the fixed low prefab instead
		// of prefab_url.
		if(!jalriNor.Unity.SysInfoManager.IsSysLevelHighOrMid)
			url = "Enemys/EnemyLow";
		string path = "Prefabs/" + url;
		ak_Enemy enemy = ak_ResourcesProvider.InstantiateComponent<ak_Enemy>(path);
		if (enemy.GetComponent<ak_SimpleSoldierAINew>() != null)
			enemy.GetComponent<ak_SimpleSoldierAINew>().PlayIdle();

		enemy.gameObject.SetActiveRecursively(false);
		enemy.SpawnItemConfig = itemConfig;
		enemy.transform.parent = parent;
		enemy.transform.position = new ak_Vector3(itemConfig.spawn_position).ToVector3();
		enemy.transform.eulerAngles = new ak_Vector3(itemConfig.spawn_rotation).ToVector3();
		enemy.MissionType = (CharacterMissionEnum)int.Parse(itemConfig.mission_type.ToString());

		// ai_events and reserved are read with the same keys MakeEventsJson and MakeReservedField
		// write.
		JsonData eventsData = JsonMapper.ToObject(itemConfig.ai_events);
		initEnemyWithEvents(enemy, eventsData);
		JsonData moreData = JsonMapper.ToObject(itemConfig.reserved);
		initEnemyWithMore(enemy, moreData);
		return enemy;
	}
	
	public static void initEnemyWithEvents(ak_Enemy enemy, JsonData eventsData)
	{
		if (enemy.GetComponent<ak_AIEventsAgent>() == null) {
			return;
		}
		ak_AIEventsAgent eventAi = enemy.GetComponent<ak_AIEventsAgent>();
		eventAi.triggeredAI = enemy.GetComponent<ak_TriggeredAI>();
		if (eventsData.Keys.Contains("events") && eventsData["events"] != null) {
			eventAi.Events = new ak_EntityEvent[eventsData["events"].Count];
			// Unlike the other loader, the holder is always named WayPoints and sits under the
			// enemy's parent.
			GameObject waypoints = new GameObject("WayPoints");
			waypoints.transform.parent = enemy.transform.parent;
			for (int i = 0; i < eventAi.Events.Length; i++) {
				eventAi.Events[i] = generateEvent(eventsData["events"][i.ToString()], i, enemy.transform, waypoints.transform);
			}
		}
		eventAi.IsEventsLoop = eventsData.Keys.Contains("is_loop") && eventsData["is_loop"].ToString() != "0";
	}
	
	/// <summary>
	/// Each move target in the data becomes a new GameObject, so waypoint positions are fixed in
	/// world space when loaded. A SubEvents entry with "subevents" (and then "is_loop") gets a
	/// sub-agent; one exported without a sub-agent has neither key and gets none.
	/// </summary>
	public static ak_EntityEvent generateEvent(JsonData data, int index, Transform owner, Transform spawnPoint)
	{
		ak_EntityEvent e = new ak_EntityEvent();
		// The type is stored as the enum's integer, as event2JsonData writes it.
		e.Type = (EntityEventType)int.Parse(data["type"].ToString());
		e.Duration = float.Parse(data["duration"].ToString());
		if(data.Keys.Contains("param")) {
			e.Param = data["param"].ToString();
		}
		if (!data["move_target"].Equals(new JsonData(string.Empty))) {
			GameObject wp = new GameObject(string.Format("p{0}", wayPointId++));
			wp.transform.parent = spawnPoint;
			wp.transform.position = new ak_Vector3(data["move_target"].ToString()).ToVector3();
			e.MoveTarget = wp.transform;
		}
		
		if (e.Type == EntityEventType.SubEvents && data.Keys.Contains("subevents")) {
			// The sub-agent is a child of the owner with no entity of its own, so its Awake picks
			// up the entity and the AI from the parent; it is added once the parent is set.
			GameObject subObj = new GameObject("subAgent" + index);
			subObj.transform.parent = owner;
			ak_AIEventsAgent eventAgent = subObj.AddComponent<ak_AIEventsAgent>();
			e.SubAgent = eventAgent;
			eventAgent.triggeredAI = owner.GetComponent<ak_TriggeredAI>();
			eventAgent.Events = new ak_EntityEvent[data["subevents"].Count];
			for (int i = 0; i < eventAgent.Events.Length; i++) {
				// Nested entries reuse owner and spawnPoint, so deeper sub-agents are also
				// children of the owner, and their waypoints join the same holder.
				eventAgent.Events[i] = generateEvent(data["subevents"][i.ToString()], i, owner, spawnPoint);
			}
			eventAgent.IsEventsLoop = data["is_loop"].ToString() != "0";
		}
		return e;
	}

	public static void initEnemyWithMore(ak_Enemy enemy, JsonData more) {

		ak_TriggeredAI ai = enemy.GetComponent<ak_TriggeredAI>();
		if (ai != null) {
			// False unless the key is present and not "0".
			ai.ShouldFightBackWhileHit = more.Keys.Contains("fight_back") && more["fight_back"].ToString() != "0";

			if (more.Keys.Contains("move_speed")) {
				ai.MoveSpeed = float.Parse(more["move_speed"].ToString());
			}
			if (more.Keys.Contains("walk_speed")) {
				ai.WalkSpeed = float.Parse(more["walk_speed"].ToString());
			}
		}

		// Missing ids become empty strings.
		string id = !more.Keys.Contains("attack_target_id") ? string.Empty : more["attack_target_id"].ToString();		
		enemy.AttackTargetId = id;
		
		string pid = !more.Keys.Contains("parent_entity") ? string.Empty : more["parent_entity"].ToString();
		enemy.ParentEntityId = pid;
	}
}
