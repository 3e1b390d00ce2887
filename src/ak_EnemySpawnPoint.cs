/*
 * Runs one enemy spawn point. After StartSpawn, Update waits StartDelay, hides the pre-placed
 * enemies and spawns the first one. It then spawns one more every SpawnTime seconds while fewer
 * than MaxAliveCount are alive. Default mode activates Enemys in array order and switches Mode to
 * END after the last one; Inifity mode clones Enemys[0] until LimitedTime has run. Enemy death
 * events recount aliveCount and free any target point the dead enemy held. ExportEventsAsJsonData
 * and the static Generate write a point's layout as LitJson data and rebuild it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using jalriNor.Excel;
using jalriNor.Unity;

public class ak_EnemySpawnPoint : MonoBehaviour
{
    public SpawnType SpawnType;
    /// <summary>
    /// Upper bound on aliveCount; while it is reached, Update holds spawnTimer at zero and
    /// SpawnCondition refuses to spawn.
    /// </summary>
    public int MaxAliveCount = 2;
    /// <summary>
    /// In Default mode these pre-placed enemies are activated in array order; in Inifity mode only
    /// Enemys[0] is used, as the template for clones.
    /// </summary>
    public ak_Enemy[] Enemys;
    /// <summary>
    /// Seconds between spawns, counted from the last spawn or from the last frame the point was
    /// full.
    /// </summary>
    public float SpawnTime = 5f;
    public float StartDelay = 0.5f;
    /// <summary>
    /// Optional points handed out to enemies by GetValidTarget once Init has registered them.
    /// </summary>
    public List<Transform> TargetPoints;
    public SpawnMode Mode;
    /// <summary>
    /// Seconds of active time after which Inifity mode stops cloning, and before which it cannot be
    /// clear.
    /// </summary>
    public float LimitedTime = 30f;

    /// <summary>
    /// Set from Enemys.Length in Start; Default-mode spawning stops when spawnedCount reaches it.
    /// </summary>
    public int EnemyCount;
    /// <summary>
    /// Also bounds the Default/END recount, since only the first spawnedCount entries have been
    /// activated.
    /// </summary>
    private int spawnedCount = 0;
    [HideInInspector]
    public int aliveCount;
    private bool isActive = false;
    private float spawnTimer = 0;
    private float totalTime = 0;
    /// <summary>
    /// False until StartDelay first elapses after StartSpawn; the first spawn happens on that
    /// change.
    /// </summary>
    private bool starting;
    private bool inited = false;

    /// <summary>
    /// Maps each target point to the enemy holding it, or null when free. Init fills it,
    /// GetValidTarget claims entries and OnEnemyDeath releases them.
    /// </summary>
    private Dictionary<Transform, ak_Enemy> link = new Dictionary<Transform, ak_Enemy>();

    /// <summary>
    /// Static counter shared by all points that Generate uses to name them SpawnPoint0, SpawnPoint1
    /// and so on.
    /// </summary>
    private static int spawnPointId = 0;
    /// <summary>
    /// Clones made in Inifity mode. They are added and never removed, so dead clones stay in the
    /// list and are counted as dead.
    /// </summary>
    private List<ak_Enemy> clonedEnemies = new List<ak_Enemy>();

    void Awake()
    {

    }

    void Start()
    {
        // Enemys must be assigned before Start runs; Generate fills it in the same call that
        // creates the component, before Unity calls Start.
        EnemyCount = Enemys.Length;
        spawnedCount = 0;

        // Paired with the Unregister in OnDestroy so the event manager stops calling a destroyed
        // point.
        ak_EventManager.Instance.Register<ak_EnemyDeath>(OnEnemyDeath);
    }

    void OnDestroy() {
        ak_EventManager.Instance.Unregister<ak_EnemyDeath>(OnEnemyDeath);
    }

    /// <summary>
    /// warm up only for the target point system
    /// </summary>
    public void Init()
    {
        // The guard keeps repeated calls from adding the same keys again, which Dictionary.Add
        // rejects with an exception; a transform listed twice in TargetPoints throws the same way.
        if (inited)
        {
            return;
        }

        // Returning here leaves inited false, so a later call can still register the points once
        // TargetPoints is set.
        if(TargetPoints == null)
        {
            return;
        }

        for (int i = 0; i < TargetPoints.Count; ++i )
        {
            link.Add(TargetPoints[i], null);
        }

        inited = true;
    }

    public void StartSpawn()
    {
        isActive = true;
        // Clearing starting makes the next StartDelay transition run reset and a first Spawn
        // again.
        starting = false;
    }

    void Update()
    {
        if (isActive)
        {
            // spawnTimer serves first as the start-delay clock and then as the gap clock, and is
            // zeroed after each spawn.
            spawnTimer += Time.deltaTime;

            if (!starting)
            {
                if (spawnTimer >= StartDelay)
                {
                    starting = true;
                    // Hides every pre-placed enemy so that only the ones Spawn activates appear.
                    reset();

                    Spawn();
                    spawnTimer = 0;
                }
            }

            // Holding the timer at zero while full means a freed slot waits a whole gap. With
            // SpawnTime 5, an enemy dying at 12s allows the next spawn no earlier than about 17s.
            if (aliveCount >= MaxAliveCount)
            {
                spawnTimer = 0;
            }

            if (starting)
            {
                if (spawnTimer >= SpawnTime && SpawnCondition())
                {
                    Spawn();
                    spawnTimer = 0;
                }
            }

            // Each frame, when the wave manager says this point is not being faced, the turn
            // button is updated with whether this point still has living enemies.
            if (SingletonScript<ak_InGameManager>.Instance.WaveManager != null)
            {
                if (SingletonScript<ak_InGameManager>.Instance.WaveManager.IsFacingPoint(this) == false)
                {
                    SingletonScript<ak_PlayingUIManager>.Instance.UpdateTurnButton(aliveCount > 0);
                }
            }

            // Accumulates for as long as the point is active, start delay included, and is never
            // reset.
            totalTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Subclasses can override this; the base version allows a spawn only below MaxAliveCount.
    /// </summary>
    public virtual bool SpawnCondition()
    {
        if (aliveCount >= MaxAliveCount)
        {
            return false;
        }

        return true;
    }

    private bool isFull()
    {
        return aliveCount >= MaxAliveCount;
    }

    /// <summary>
    /// Picks an enemy according to Mode, activates and wakes it, adds its indicators, then recounts
    /// the living enemies.
    /// </summary>
    private void Spawn()
    {
        ak_Enemy enemy = null;

        switch (Mode)
        {
            case SpawnMode.Default:
                // Past the end, Default returns before the recount at the bottom.
                if (spawnedCount >= EnemyCount)
                {
                    return;
                }

                enemy = Enemys[spawnedCount];
                spawnedCount++;
                // END has no case in this switch, so no further spawns happen, while
                // updateAliveCount and IsClear treat END like Default. With three enemies, indexes
                // 0, 1 and 2 spawn and the third one sets END.
                if (spawnedCount >= EnemyCount) Mode = SpawnMode.END;

                break;
            case SpawnMode.Inifity:
                // Once LimitedTime has passed, Inifity returns without spawning or recounting.
                if (totalTime >= LimitedTime)
                {
                    return;
                }

                // The clone takes the template's pose and parent; the template stays hidden by
                // reset and is never counted.
                if (Enemys[0] != null)
                {
                    GameObject newEnemy = Instantiate(Enemys[0].gameObject, Enemys[0].transform.position, Enemys[0].transform.rotation) as GameObject;
                    newEnemy.transform.parent = Enemys[0].transform.parent;

                    enemy = newEnemy.GetComponent<ak_Enemy>();
                    clonedEnemies.Add(enemy);
                }

                break;
        }

        if (enemy != null)
        {
            // Legacy Unity call that activates the object together with all its children.
            enemy.gameObject.SetActiveRecursively(true);
            enemy.InitProps();

            // At most one AI is woken, and ak_AutoCharacterAIBase takes precedence over
            // ak_TriggeredAI.
            if (enemy.GetComponent<ak_AutoCharacterAIBase>() != null)
            {
                enemy.GetComponent<ak_AutoCharacterAIBase>().WakeUp();
            }
            else  if (enemy.GetComponent<ak_TriggeredAI>() != null)
            {
                enemy.GetComponent<ak_TriggeredAI>().WakeUp();
            }
            // If any entry of Enemys has the KillSilently mission, the enemy just spawned gets
            // sight and warning indicators, with the sight indicator shown.
            for (int i = 0; i < Enemys.Length; i++)
            {
                if (Enemys[i].MissionType == CharacterMissionEnum.KillSilently)
                {
                    enemy.AddSightIndicator();
                    enemy.AddWarnIndicator();
                    enemy.SightIndicator.gameObject.SetActiveRecursively(true);

                    break;
                }
            }

            ak_TriggeredAI ta = enemy.GetComponent<ak_TriggeredAI>();
            if (ta != null)
            {
                // The RPG warning is added only when the triggered AI is an ak_SimpleRPGAINew.
                if (ta is ak_SimpleRPGAINew)
                {
                    enemy.AddRpgWarnIndecator();
                }
            }

            // A "vip" char_tag in the spawn config adds a VIP indicator; every spawned enemy gets
            // the critical indicator.
            if (enemy.SpawnItemConfig.char_tag.Equals("vip"))
            {
                enemy.AddVipIndicator();
            }

            enemy.AddCriticalIndicator();
        }

        // The recount also runs when no enemy was produced, such as in Inifity mode with a null
        // template.
        updateAliveCount();
    }

    /// <summary>
    /// Restarts the Default sequence at index 0 and hides every pre-placed enemy.
    /// </summary>
    private void reset()
    {
        spawnedCount = 0;

        for(int i = 0; i < Enemys.Length; i++)
        {
            Enemys[i].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Registered globally, so it receives deaths from any point. The recount uses this point's own
    /// lists, and the target search matches by reference. The target point is released even when
    /// the point is inactive.
    /// </summary>
    public void OnEnemyDeath(ak_EnemyDeath death)
    {
        if (isActive)
        {
            updateAliveCount();   
        }

        Transform key = null;

        // The key is found first and assigned after the loop, because changing a dictionary while
        // enumerating it throws InvalidOperationException.
        foreach(Transform o in link.Keys)
        {
            if(link[o] == death.enemy)
            {
                key = o;
                break;
            }
        }

        if(key != null)
        {
            link[key] = null;
        }
    }

    public void updateAliveCount()
    {
        aliveCount = 0;

        // Default and END scan the activated prefix of Enemys, and Inifity scans every clone made
        // so far.
        switch (Mode)
        {
            case SpawnMode.Default:
            case SpawnMode.END:
                for (int i = 0; i < spawnedCount; i++)
                {
                    if (Enemys[i].IsDead() == false)
                    {
                        aliveCount++;
                    }
                }

                break;
            case SpawnMode.Inifity:
                {
                    for (int i = 0; i < clonedEnemies.Count; i++)
                    {
                        if (clonedEnemies[i].IsDead() == false)
                        {
                            aliveCount++;
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Default mode (and END, which it reaches after its last spawn) is clear when every enemy in
    /// Enemys is dead, spawned or not; Inifity mode also needs LimitedTime to have passed.
    /// </summary>
    public bool IsClear()
    {
        switch (Mode)
        {
            case SpawnMode.Default:
            case SpawnMode.END:
                for (int i = 0; i < Enemys.Length; i++)
                {
                    if (Enemys[i].GetComponent<ak_Enemy>().IsDead() == false)
                    {
                        return false;
                    }
                }

                break;
            case SpawnMode.Inifity:
                for (int i = 0; i < clonedEnemies.Count; i++)
                {
                    if (clonedEnemies[i].GetComponent<ak_Enemy>().IsDead() == false)
                    {
                        return false;
                    }
                }

                // All clones dead is not enough. With LimitedTime 30 and the last clone dead at
                // 20s, this returns false until totalTime reaches 30.
                if (totalTime < LimitedTime)
                {
                    return false;
                }
                
                break;
        }

        return true;
    }

    /// <summary>
    /// Claims the first free target point in list order for this enemy. It returns null when every
    /// point is taken or Init has not registered them, because ContainsKey fails. The enemy's death
    /// event releases the point.
    /// </summary>
    public Transform GetValidTarget(ak_Enemy enemy)
    {
        for(int i = 0; i < TargetPoints.Count; ++i)
        {
            if (link.ContainsKey(TargetPoints[i]) && link[TargetPoints[i]] == null)
            {
                link[TargetPoints[i]] = enemy;
                return TargetPoints[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Writes position and target points as ak_Vector3 strings and enemies as comma-joined
    /// SpawnItemConfig ids, so ids "e1" and "e2" become "e1,e2". An empty list becomes null.
    /// </summary>
    public JsonData ExportEventsAsJsonData()
    {
        JsonData data = new JsonData();
        data["position"] = new ak_Vector3(transform.position).ToString();

        if(TargetPoints.Count > 0 )
        {
            data["target_points"] = new JsonData();

            for (int i = 0; i < TargetPoints.Count; i++)
            {
                // Target points are stored as an object keyed "0", "1" and so on; Generate reads
                // them back with the same string keys.
                data["target_points"][i.ToString()] = new ak_Vector3(TargetPoints[i].position).ToString();
            }
        }
        else
        {
            data["target_points"] = null;
        }

        if (Enemys.Length > 0)
        {
            string str = string.Empty;
            for (int i = 0; i < Enemys.Length; i++)
            {
                str += Enemys[i].SpawnItemConfig.id;

				// The separator goes only between ids; Generate splits on ',', so an id containing
				// a comma would not survive the round trip.
				if (i < Enemys.Length - 1)
				{
					str += ",";
				}
            }

			data["enemies"] = str;
        }
        else
        {
            data["enemies"] = null;
        }

        data["max_alive_count"] = MaxAliveCount;
        // Floats are written as two-decimal strings with a decimal point whatever the machine's
        // culture, e.g. 0.5 becomes "0.50", and read back with float.Parse the same way.
        data["start_delay"] = StartDelay.ToString("0.00", CultureInfo.InvariantCulture);
        data["spawn_gap"] = SpawnTime.ToString("0.00", CultureInfo.InvariantCulture);
        data["limited_time"] = LimitedTime.ToString("0.00", CultureInfo.InvariantCulture);
        // Saved as the enum's integer and cast back in Generate, so reordering SpawnMode changes
        // what saved data means.
        data["mode"] = (int)Mode;
        return data;
    }

    public static void ResetSpawnPointId()
    {
        spawnPointId = 0;
    }

    /// <summary>
    /// Builds a new spawn point under parent. Target points become child objects p0, p1 and so on,
    /// and Init registers them. Enemies are generated, and the five spawn settings are applied only
    /// when all of their keys exist.
    /// </summary>
    public static GameObject Generate(JsonData data, Transform parent)
    {
        ak_AIEventsAgent.ResetWayPointId();

        // The post-increment names the first point SpawnPoint0; ak_GameZone.Generate resets the
        // counter before each load.
        GameObject spawnPointGO = new GameObject(string.Format("SpawnPoint{0}", spawnPointId++), typeof(ak_EnemySpawnPoint));
        spawnPointGO.transform.parent = parent;
        spawnPointGO.transform.position = new ak_Vector3(data["position"].ToString()).ToVector3();

        ak_EnemySpawnPoint point = spawnPointGO.GetComponent<ak_EnemySpawnPoint>();
        // When target_points is missing or null, TargetPoints is left unset and Init is not
        // called.
        if (data.Keys.Contains("target_points") && data["target_points"] != null)
        {
            point.TargetPoints = new List<Transform>();
            for (int i = 0; i < data["target_points"].Count; i++)
            {
                GameObject go = new GameObject("p" + i);
                go.transform.parent = point.transform;
                go.transform.position = new ak_Vector3(data["target_points"][i.ToString()].ToString()).ToVector3();

                point.TargetPoints.Add(go.transform);
            }

            point.Init();
        }

        // A string holds the compact id list; otherwise enemies are read as an index-keyed object
        // of full enemy records, or null for a point exported with no enemies.
        if (data["enemies"] != null && data["enemies"].IsString)
        {
            string[] arrId = data["enemies"].ToString().Split(',');
            point.Enemys = new ak_Enemy[arrId.Length];
            for (int i = 0; i < arrId.Length; i++)
            {
                SpawnItemConfig info = ak_GameData.Instance.GetSpawnItemInfo(arrId[i]);

                // Each id fills slot i in file order; an id without a config is logged by its id.
                point.Enemys[i] = ak_Enemy.Generate(info, i, spawnPointGO.transform);
                if (info == null)
                {
                   Debug.LogError("SpawnItemConfig is null, id : " + arrId[i]);

                }
            }
        }
        else
        {
            point.Enemys = new ak_Enemy[data["enemies"] == null ? 0 : data["enemies"].Count];
            for (int i = 0; i < point.Enemys.Length; i++)
            {
                point.Enemys[i] = ak_Enemy.Generate(data["enemies"][i.ToString()], i, spawnPointGO.transform);
            }
        }

        // Data missing any of the five keys keeps the field defaults, such as MaxAliveCount 2 and
        // SpawnTime 5.
        if (data.Keys.Contains("max_alive_count") && data.Keys.Contains("start_delay") && data.Keys.Contains("spawn_gap") && data.Keys.Contains("limited_time") && data.Keys.Contains("mode"))
        {
            point.MaxAliveCount = int.Parse(data["max_alive_count"].ToString());
            point.StartDelay = float.Parse(data["start_delay"].ToString(), CultureInfo.InvariantCulture);
            point.SpawnTime = float.Parse(data["spawn_gap"].ToString(), CultureInfo.InvariantCulture);
            point.LimitedTime = float.Parse(data["limited_time"].ToString(), CultureInfo.InvariantCulture);
            point.Mode = (SpawnMode)int.Parse(data["mode"].ToString());
        }

        return spawnPointGO;
    }
}
