/*
 * Wraps the game's SQLite database as a lazily created singleton that reads rows through SelectAll
 * and writes them back through Update or InsertOrUpdate. The first access runs init, which groups
 * stages by chapter, finds the highest chapter number and seeds GameContext with the
 * cleared-stage, equipped-bow and owned-bow figures. Most lookups reload a whole table and scan it
 * for a matching id, so results reflect the database at call time. Weapon rows are treated by
 * position: the first four as arrows and those from index 4 on as bows. Item changes go through
 * UpdateItemConfig, which clamps, saves, posts an event and logs currency flows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor;
using jalriNor.Cs;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Excel;
using jalriNor.Unity;

/// <summary>
/// 对数据库(ArcheryKiller)进行CRUD操作.
/// </summary>
public class ak_GameData : SqliteOrmModel
{
    public const String DATABASE_NAME = "game.db";

    /// <summary>
    /// Ids of the ItemConfig rows that hold currencies, experience and energy.
    /// </summary>
    public const String BUCKS_ID = "item01";
    public const String GOLDS_ID = "item02";
    public const String EXP_ID = "item03";
    public const String ENERGY_ID = "item04";

    public const int ENERGY_REFILL_TIME = 6;
    /// <summary>
    /// Name of the background timer that UseEnergy starts while energy is below its limit.
    /// </summary>
    public const String TIMER_ENERGY = "TIMER_ENERGY";

    /// <summary>
    /// Stages grouped by chapter_id, filled once in init, each list in the order SelectAll returned
    /// the rows.
    /// </summary>
    private Dictionary<String, List<StageConfig>> chapterStageList;

    /// <summary>
    /// Largest chapter number parsed in init; stays 1 unless a larger number is found.
    /// </summary>
    public int MAX_CHAPTER_ID = 1;

    private bool inited;

    private static Generator sGenerator;

    protected override string GetDbName()
    {
        return DATABASE_NAME;
    }

    /// <summary>
    /// Returns one generator held in a static field, created on the first call and reused
    /// afterwards.
    /// </summary>
    protected override Generator NewGenerator()
    {
        if (sGenerator == null)
        {
            sGenerator = new ArcheryKillerGenerator();
        }
        return sGenerator;
    }

    private static ak_GameData sInstance;

    /// <summary>
    /// Creates the instance on first access; the private constructor runs init, so that first
    /// access does the startup database reads.
    /// </summary>
    public static ak_GameData Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ak_GameData();
            }
            return sInstance;
        }
    }

    private ak_GameData()
    {
        if (inited)
            return;

        init();

        inited = true;
    }

    /// <summary>
    /// Must complete before GetChapterStages is used, because that method reads only the map built
    /// here.
    /// </summary>
    private void init()
    {
        chapterStageList = new Dictionary<string, List<StageConfig>>();

        List<StageConfig> list = SelectAll<StageConfig>();

        List<StageConfig> stageList;
        String chapterId;
        int chapId;
        int cleared = 0;
        for (int i = 0; i < list.Count; i++)
        {
            // The first row seen for a chapter creates its list and updates MAX_CHAPTER_ID; later
            // rows of that chapter reuse the list.
            if (!chapterStageList.TryGetValue(list[i].chapter_id, out stageList))
            {
                stageList = new List<StageConfig>();
                chapterId = list[i].chapter_id;
                chapterStageList.Add(list[i].chapter_id, stageList);

                // Drops the first seven characters and parses the rest as the chapter number, e.g.
                // an id "chapter12" gives 12; a non-numeric remainder makes int.Parse throw.
                chapId = int.Parse(chapterId.Substring(7));
                MAX_CHAPTER_ID = Mathf.Max(chapId, MAX_CHAPTER_ID);
            }
            
            stageList.Add(list[i]);

            if (list[i].StageCleared())
                ++cleared;
        }

        // Count of stages whose StageCleared is true, taken across all chapters.
        GameContext.Instance.achv_cleared_stage = cleared;

        List<Achievements> achs = GetAchievements(); 
        for(int i = 0; i < achs.Count; i++)
        {
            achs[i].Init();
        }

        List<WeaponInfo> weaponInfos = GetWeaponInfos();
        // Starts at index 4 so only bow rows are checked; the first equipped bow found is used and
        // the rest are skipped.
        for (int i = 4; i < weaponInfos.Count; i++)
        {
            if (weaponInfos[i].equipped)
            {
                GameContext.Instance.player_equiped_bow = weaponInfos[i].id;
                break;
            }
        }
        GameContext.Instance.achv_bow_owned = CalcBowOwnedCount();
    }

    #region ***Stages***

    /// <summary>
    /// 根据stage id获取StageConfig
    /// </summary>
    /// <param name="stageId">stage id</param>
    /// <returns>StageConfig 如果没找到返回null</returns>
    public StageConfig GetStageConfig(String stageId)
    {
        // Reloads every stage from the database on each call instead of using the chapter map.
        List<StageConfig> list = GetStages();
        for (int i = 0; i < list.Count; i++)
        {
            StageConfig stage = list[i];
            if (stage.id.Equals(stageId))
                return stage;
        }
        return null;
    }

    /// <summary>
    /// 根据章节id和stage id查询StageConfig
    /// </summary>
    /// <param name="chapterId">章节id</param>
    /// <param name="stageId">stage id</param>
    /// <returns>StageConfig 如果没找到返回null</returns>
    public StageConfig GetStageConfig(String chapterId, String stageId)
    {
        List<StageConfig> list = GetChapterStages(chapterId);
        for (int i = 0; i < list.Count; i++)
        {
            StageConfig stage = list[i];
            if (stage.id.Equals(stageId))
                return stage;
        }
        return null;
    }

    /// <summary>
    /// 获取所有stage
    /// </summary>
    /// <returns>List<StageConfig></returns>
    public List<StageConfig> GetStages()
    {
        return SelectAll<StageConfig>();
    }

    /// <summary>
    /// 获取某章所有stage列表
    /// </summary>
    /// <param name="chapterId">章节id</param>
    /// <returns>List<StageConfig></returns>
    public List<StageConfig> GetChapterStages(String chapterId)
    {
        // The dictionary indexer throws KeyNotFoundException for a chapter id that init never saw.
        return chapterStageList[chapterId];
    }

    /// <summary>
    /// 获取当前可挑战的最大stage
    /// </summary>
    /// <returns>StageConfig</returns>
    public StageConfig GetMaxStage()
    {
        // Returns the first stage in table order that is not cleared, or the last stage if every
        // one is cleared. E.g. with stage1 to stage3 cleared and stage4 not, the loop stops at i =
        // 3 and returns stage4.
        List<StageConfig> stages = GetStages();
        int i = 0;
        while(i < stages.Count && stages[i].StageCleared())
        {
            ++i;
        }
        return i == stages.Count ? stages[i-1] : stages[i];
    }

    /// <summary>
    /// 检查stage是否已开启
    /// </summary>
    /// <param name="stage">StageConfig</param>
    /// <returns>true if stage is opened</returns>
    public bool StageOpened(StageConfig stage)
    {
        // "stage1" is open unconditionally; any other stage is open only when the row just before
        // it in table order is cleared, and an id not in the table gives false.
        if (stage.id.Equals("stage1"))
            return true;

        List<StageConfig> stages = GetStages();
        for (int i = 0; i < stages.Count; i++)
        {
            if (stage.id.Equals(stages[i].id))
                return stages[i-1].StageCleared();
        }
        return false;
    }

    #endregion

    #region ***Monsters***

    /// <summary>
    /// 获取出怪配置信息
    /// </summary>
    /// <param name="spawnId"></param>
    /// <returns>SpawnItemConfig</returns>
    public SpawnItemConfig GetSpawnItemInfo(String spawnId)
    {
        List<SpawnItemConfig> sic = SelectAll<SpawnItemConfig>();
        for (int i = 0; i < sic.Count; i++)
        {
            SpawnItemConfig info = sic[i];
            if (info.id.Equals(spawnId))
                return info;
        }
        return null;
    }

    /// <summary>
    /// 获取怪物武器信息
    /// </summary>
    /// <param name="weaponId">weapon id</param>
    /// <returns>EnemyWeaponConfig</returns>
    public EnemyWeaponConfig GetEnemyWeaponInfo(String weaponId)
    {
        List<EnemyWeaponConfig> ewc = SelectAll<EnemyWeaponConfig>();
        for (int i = 0; i < ewc.Count; i++)
        {
            EnemyWeaponConfig info = ewc[i];
            if (info.id.Equals(weaponId))
                return info;
        }
        return null;
    }

    #endregion

    #region ***StarCondition***

    /// <summary>
    /// 获取某星级条件
    /// </summary>
    /// <param name="condId">condition id</param>
    /// <returns>StarCondConfig</returns>
    public StarCondConfig GetStarCond(String condId)
    {
        List<StarCondConfig> list = SelectAll<StarCondConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            StarCondConfig info = list[i];
            if (info.id.Equals(condId))
                return info;
        }
        return null;
    }

    #endregion

    #region ***Items***
    /// <summary>
    /// 当前已有经验
    /// </summary>
    /// <returns>经验数</returns>
    public int CurrentExp()
    {
        return GetItemConfig(EXP_ID).count;
    }

    /// <summary>
    /// 当前等级
    /// </summary>
    /// <returns>LevelupConfig</returns>
    public LevelupConfig GetCurrentLevelup()
    {
        return GetLeveupByExp(GetItemConfig(EXP_ID).count);
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    public LevelupConfig GetLeveupByExp(int exp)
    {
        // Walks from the last row down and returns the highest row whose exp threshold the value
        // reaches, which relies on rows being ordered by rising exp. E.g. thresholds 0, 100, 250
        // and exp 180 give the 100 row; a value below every threshold falls back to the first row.
        List<LevelupConfig> list = GetLevelups();
        for (int i = list.Count - 1; i >= 0; i--)
        {
            LevelupConfig lvupInfo = list[i];
            if (exp >= lvupInfo.exp)
                return lvupInfo;
        }
        return list[0];
    }

    /// <summary>
    /// 升到下一级需要经验
    /// </summary>
    /// <returns></returns>
    public LevelupConfig GetNextLevelup()
    {
        return GetNextLevelupByExp(GetItemConfig(EXP_ID).count);
    }

    /// <summary>
    /// 升到下一级需要经验
    /// </summary>
    /// <returns></returns>
    public LevelupConfig GetNextLevelupByExp(int exp)
    {
        // Returns the first row whose threshold is above exp, e.g. thresholds 0, 100, 250 and exp
        // 180 give the 250 row; once exp reaches the last threshold it falls back to the first
        // row.
        List<LevelupConfig> list = GetLevelups();
        for (int i = 0; i < list.Count; i++ )
        {
            LevelupConfig lvupInfo = list[i];
            if (exp < lvupInfo.exp)
                return lvupInfo;
        }
        return list[0];
    }


    /// <summary>
    /// Unknown ids are ignored. With limited set the new count is clamped to 0..count_limit, e.g.
    /// count 8 and limit 10: +5 gives 10 and -20 gives 0; with limited false the raw sum is kept.
    /// The row is saved and posted as an event, and bucks or golds are logged as income for a
    /// positive amount or as a cost of the absolute amount otherwise, using the requested amount
    /// rather than the clamped change.
    /// </summary>
    public void UpdateItemConfig(String id, int amount, bool limited = true)
    {
        ItemConfig ic = GetItemConfig(id);
        if (ic == null)
            return;

        ic.count += amount;
        if (limited)
            ic.count = Mathf.Max(0, Mathf.Min(ic.count, ic.count_limit));
        Update<ItemConfig>(ic);
        ak_EventManager.Instance.Post<ItemConfig>(ic);

        if (id.Equals(BUCKS_ID))
        {
            if (amount > 0)
                Singleton<FlurryLogger>.Instance.Money_Get(amount);
            else
                Singleton<FlurryLogger>.Instance.Money_Cost(Mathf.Abs(amount));
        }
        else if (id.Equals(GOLDS_ID))
        {
            if (amount > 0)
                Singleton<FlurryLogger>.Instance.Crystal_Get(amount);
            else
                Singleton<FlurryLogger>.Instance.Crystal_Cost(Mathf.Abs(amount));
        }
    }

    /// <summary>
    /// 查询列表中指定id的Item
    /// </summary>
    /// <param name="itemId"></param>
    /// <returns>ItemConfig</returns>
    public ItemConfig GetItemConfig(String itemId)
    {
        List<ItemConfig> list = SelectAll<ItemConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            ItemConfig info = list[i];
            if (info.id.Equals(itemId))
                return info;
        }
        return null;
    }

    /// <summary>
    /// 获取某个Reward
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns>RewardConfig</returns>
    public RewardConfig GetRewardConfig(String rewardId)
    {
        List<RewardConfig> list = SelectAll<RewardConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            RewardConfig info = list[i];
            if (info.id.Equals(rewardId))
                return info;
        }
        return null;
    }

    /// <summary>
    /// 获取Levelup列表
    /// </summary>
    /// <returns>List<LevelupConfig></returns>
    public List<LevelupConfig> GetLevelups()
    {
        return SelectAll<LevelupConfig>();
    }

    /// <summary>
    /// 查询列表中指定id的levelupinfo
    /// </summary>
    /// <param name="levelupId"></param>
    /// <returns>LevelupConfig</returns>
    public LevelupConfig GetLevelupInfo(String levelupId)
    {
        List<LevelupConfig> list = SelectAll<LevelupConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            LevelupConfig info = list[i];
            if (info.id.Equals(levelupId))
                return info;
        }
        return null;
    }
    #endregion

    #region ***Weapon***
    /// <summary>
    /// 获取所有武器列表
    /// </summary>
    /// <returns>List of WeaponInfo</returns>
    public List<WeaponInfo> GetWeaponInfos()
    {
        return SelectAll<WeaponInfo>();
    }

    /// <summary>
    /// 根据ID查询武器
    /// </summary>
    /// <param name="weaponId">weapon id</param>
    /// <returns>null if weapon doesn't exist</returns>
    public WeaponInfo GetWeaponInfo(String weaponId)
    {
        List<WeaponInfo> list = SelectAll<WeaponInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            WeaponInfo info = list[i];
            if (info.id.Equals(weaponId))
                return info;
        }
        return null;
    }

    /// <summary>
    /// 获取当前装备弓
    /// </summary>
    /// <returns>WeaponInfo</returns>
    public WeaponInfo GetEquipedBowInfo()
    {
        List<WeaponInfo> list = GetWeaponInfos();

        // Reads the equipped id from the key-value prefs; when no weapon row matches it, the
        // fallback id is written back to the prefs before that weapon is returned.
        String id = GameContext.Instance.GetKvPref<String>("player_equiped_bow");
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].id.Equals(id))
                return list[i];
        }

        // 装备的弓ID无效时，让战鹰作为默认武器
        GameContext.Instance.SetKvPref<String>("player_equiped_bow", "P_weapon_05");

        return GetWeaponInfo("P_weapon_05");
    }

    /// <summary>
    /// Unlocks and saves each locked weapon whose unlock_level is nonzero and at or below level; an
    /// unlock_level of 0 keeps a weapon out of level-based unlocking.
    /// </summary>
    public void UnlockWeaponOnLevelup(int level)
    {
        List<WeaponInfo> list = GetWeaponInfos();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].locked 
                && list[i].unlock_level != 0
                && list[i].unlock_level <= level)
            {
                list[i].locked = false;
                Update<WeaponInfo>(list[i]);
            }
        }
    }

    /// <summary>
    /// Does nothing when the item count is already at least 1 or the weapon is already unlocked;
    /// otherwise it marks both rows owned, saves them and pushes the new owned-bow count to the bow
    /// achievements.
    /// </summary>
    public void UnlockWeapon(String weaponId)
    {
        ItemConfig ic = GetItemConfig(weaponId);
        WeaponInfo info = GetWeaponInfo(weaponId);

        if (ic.count >= 1 || !info.locked)
            return;

        ic.count = 1;
        Update<ItemConfig>(ic);
        info.locked = false;
        Update<WeaponInfo>(info);

        Achievements.UpdateAchievementData(AchievementType.Bow, CalcBowOwnedCount());
    }

    /// <summary>
    /// Counts unlocked rows from index 4 on, so the four arrow rows never add to the total.
    /// </summary>
    public int CalcBowOwnedCount()
    {
        int count = 0;
        List<WeaponInfo> list = GetWeaponInfos();
        for (int i = 4; i < list.Count; ++i)
        {
            if (!list[i].locked)
                ++count;
        }
        return count;
    }


    /// <summary>
    /// 获取upgradeid
    /// </summary>
    /// <param name="weaponInfo"></param>
    /// <returns></returns>
    public static String GetUpgradeId(WeaponInfo weaponInfo)
    {
        return GetUpgradeId(weaponInfo.type, weaponInfo.level);
    }

    /// <summary>
    /// 获取upgradeid
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static String GetUpgradeId(String type, int level)
    {
        // Builds ids as type, underscore, level, e.g. type "bow" and level 3 give "bow_3";
        // GetEquipedBowUpgrade and GetArrowUpgrade build the same pattern inline.
        return String.Format(String.Format("{0}_{1}", type, level));
    }

    /// <summary>
    /// 获取Upgrade列表
    /// </summary>
    /// <returns>List<UpgradeConfig></returns>
    public List<UpgradeConfig> GetUpgradeInfos()
    {
        return SelectAll<UpgradeConfig>();
    }

    /// <summary>
    /// 查询武器升级信息
    /// </summary>
    /// <param name="type">weapon type</param>
    /// <param name="level">weapon level</param>
    /// <returns>UpgradeConfig 如果找不到返回null</returns>
    public UpgradeConfig GetUpgradeInfo(String type, int level)
    {
        String id = GetUpgradeId(type, level);
        return GetUpgradeInfo(id);
    }

    public UpgradeConfig GetUpgradeInfo(WeaponInfo weaponInfo)
    {
        String id = GetUpgradeId(weaponInfo);
        return GetUpgradeInfo(id);
    }

    public UpgradeConfig GetUpgradeInfo(String id)
    {
        List<UpgradeConfig> list = SelectAll<UpgradeConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            UpgradeConfig info = list[i];
            if (info.id.Equals(id))
                return info;
        }
        return null;
    }

    /// <summary>
    /// 获取目前已装备的弓的升级信息
    /// </summary>
    /// <returns></returns>
    public UpgradeConfig GetEquipedBowUpgrade()
    {
        WeaponInfo info = GetEquipedBowInfo();
        String id = String.Format(String.Format("{0}_{1}", info.type, info.level));
        return GetUpgradeInfo(id);
    }

    /// <summary>
    /// Maps each listed arrow type to its weapon row, then looks up the upgrade for that weapon's
    /// current level; for an unlisted type no weapon id is assigned, and null is returned when
    /// GetWeaponInfo finds no row.
    /// </summary>
    public UpgradeConfig GetArrowUpgrade(ArrowType type)
    {
        String weaponId = string.Empty;
        switch (type)
        {
            case ArrowType.NormalShot:
                weaponId = "P_weapon_01";
                break;
            case ArrowType.ExplosiveShot:
                weaponId = "P_weapon_02";
                break;
            case ArrowType.SplitShot:
                weaponId = "P_weapon_03";
                break;
            case ArrowType.Penetration:
                weaponId = "P_weapon_04";
                break;
        }
        UpgradeConfig uc = null;
        WeaponInfo info = GetWeaponInfo(weaponId);
        if (info != null)
        {
            string id = String.Format("{0}_{1}", info.type, info.level);
            uc = GetUpgradeInfo(id);
        }
        return uc;
    }

    /// <summary>
    /// Power is 10 times the bow's base_atk times a weighted mix of the four arrow upgrades'
    /// arrow_atk with weights 0.5, 0.2, 0.2 and 0.05. E.g. arrow_atk 10, 20, 30, 40 give 5 + 4 + 6
    /// + 2 = 17, and base_atk 3 gives 10 * 3 * 17 = 510.
    /// </summary>
    public float CalcPower(WeaponInfo bow)
    {
        UpgradeConfig bowUc = GetUpgradeInfo(bow);
        UpgradeConfig arrowUc1 = GetUpgradeInfo(GetWeaponInfo("P_weapon_01"));
        UpgradeConfig arrowUc2 = GetUpgradeInfo(GetWeaponInfo("P_weapon_02"));
        UpgradeConfig arrowUc3 = GetUpgradeInfo(GetWeaponInfo("P_weapon_03"));
        UpgradeConfig arrowUc4 = GetUpgradeInfo(GetWeaponInfo("P_weapon_04"));
        float avgArrow = arrowUc1.arrow_atk * 0.5f + arrowUc2.arrow_atk * 0.2f + arrowUc3.arrow_atk * 0.2f + arrowUc4.arrow_atk * 0.05f;
        return 10 * (bowUc.base_atk * avgArrow);
    }

    /// <summary>
    /// Preview of the same formula: weapons[0] is read as the bow and weapons[1] to weapons[4] as
    /// the arrows, next must run parallel to weapons, and each entry flagged in next is priced one
    /// level higher, capped at max_level.
    /// </summary>
    public float CalcPower(List<WeaponInfo> weapons, List<bool> next)
    {
        List<UpgradeConfig> upgrades = new List<UpgradeConfig>();
        for (int i = 0; i < weapons.Count; ++i )
        {
            int level = next[i] ? weapons[i].level + 1 : weapons[i].level;
            level = Mathf.Min(level, weapons[i].max_level);
            upgrades.Add(GetUpgradeInfo(weapons[i].type, level));
        }
        float avgArrow = upgrades[1].arrow_atk * 0.5f + upgrades[2].arrow_atk * 0.2f + upgrades[3].arrow_atk * 0.2f + upgrades[4].arrow_atk * 0.05f;
        return 10 * (upgrades[0].base_atk * avgArrow);
    }

    /// <summary>
    /// 检查WeaponUpgrade是否可用.
    /// 可用的条件是游戏中至少有一个武器的金钱足够进行一次升级,
    /// 且当前金钱足够进行升级操作.
    /// </summary>
    /// <returns></returns>
    public bool IsUpgradeAvailable()
    {
        // Uses | instead of ||, so both checks run even when the first one is already true.
        return IsArrowUpgradeAvailable() | IsBowUpgradeAvailable();
    }

    public bool IsArrowUpgradeAvailable()
    {
        List<WeaponInfo> list = GetWeaponInfos();
        // Rows 0 to 3 are the arrow weapons; bows are checked separately from index 4.
        for (int i = 0; i <= 3; ++i)
        {
            if (list[i].IsUpgradeAvailable())
                return true;
        }
        return false;
    }

    public bool IsBowUpgradeAvailable()
    {
        List<WeaponInfo> list = GetWeaponInfos();
        for(int i = 4; i < list.Count; ++i)
        {
            if (list[i].IsUpgradeAvailable())
                return true;
        }
        return false;
    }
    #endregion

    #region ***DailyReward***
    public DailyRewardInfo GetDailyRewardInfo(String id)
    {
        List<DailyRewardInfo> list = SelectAll<DailyRewardInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            DailyRewardInfo info = list[i];
            if (info.id.Equals(id))
                return info;
        }
        return null;
    }

    public List<DailyRewardInfo> GetDailyRewards()
    {
        return SelectAll<DailyRewardInfo>();
    }

    public void ClearDailyRewardStates()
    {
        // Resets claimed on every daily reward row and writes each row back.
        List<DailyRewardInfo> list = SelectAll<DailyRewardInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].claimed = false;
            InsertOrUpdate<DailyRewardInfo>(list[i]);
        }
    }

    public bool DailyRewardAvailable()
    {
        List<DailyRewardInfo> list = SelectAll<DailyRewardInfo>();
        // Only the first dailycount rows in table order are checked; any unclaimed row among them
        // makes a reward available.
        for (int i = 0; i < GameContext.Instance.dailycount; i++)
        {
            if (!list[i].claimed)
                return true;
        }
        return false;
    }
    #endregion

    #region ***LTO***
    public LtoInfo GetLtoInfo(String key)
    {
        List<LtoInfo> list = SelectAll<LtoInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            LtoInfo info = list[i];
            if (info.key.Equals(key))
                return info;
        }
        return null;
    }

    public LtoInfo GetLtoInfoByTrigger(String trigger)
    {
        List<LtoInfo> list = SelectAll<LtoInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            LtoInfo info = list[i];
            if (info.trigger.Equals(trigger))
                return info;
        }
        return null;
    }

    public List<LtoInfo> GetLtoInfos()
    {
        return SelectAll<LtoInfo>();
    }

    /// <summary>
    /// Refreshes each offer's bgTimer from the timer named "TIMER_LTO_" plus its key and returns
    /// only offers that are triggered and still have a timer; the others get triggered set to false
    /// on the loaded object, and nothing is written back to the database here.
    /// </summary>
    public List<LtoInfo> GetOfferingLtoInfos()
    {
        List<LtoInfo> list = GetLtoInfos();
        List<LtoInfo> result = new List<LtoInfo>();
        for (int i = 0; i < list.Count; i++)
        {
            LtoInfo info = list[i];
            info.bgTimer = TimerManager.Instance.GetBgTimer("TIMER_LTO_" + info.key);
            if (info.triggered && info.bgTimer != null)
            {
                result.Add(info);
            }
            else
            {
                info.triggered = false;
            }
        }
        return result;
    }
    #endregion

    #region ***Achievements***
    public List<Achievements> GetAchievements()
    {
        return SelectAll<Achievements>();
    }
    /// <summary>
    /// Collects achievements whose type equals the given string, keeping table order.
    /// </summary>
    public List<Achievements> GetAchievements(String type)
    {
        List<Achievements> retList = new List<Achievements>();
        List<Achievements> list = GetAchievements();
        for (int i = 0; i < list.Count; i++)
        {
            Achievements info = list[i];
            if (info.type.Equals(type))
                retList.Add(info);
        }
        return retList;
    }
    public Achievements GetAchievementById(String id)
    {
        List<Achievements> list = GetAchievements();
        for (int i = 0; i < list.Count; i++)
        {
            Achievements info = list[i];
            if (info.id.Equals(id))
                return info;
        }
        return null;
    }

    /// <summary>
    /// True when at least one achievement is done but not yet claimed.
    /// </summary>
    public bool IsAchievemenAvailable()
    {
        List<Achievements> list = GetAchievements();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Done() && !list[i].claimed)
                return true;
        }
        return false;
    }
    #endregion

    #region ***EnemyParament***
    public List<EnemyParament> GetEnemyParaments()
    {
        return SelectAll<EnemyParament>();
    }
    public EnemyParament GetEnemyParament(String id)
    {
        List<EnemyParament> list = GetEnemyParaments();
        for (int i = 0; i < list.Count; i++)
        {
            EnemyParament info = list[i];
            if (info.id.Equals(id))
                return info;
        }
        return null;
    }
    #endregion

    #region ***Energy***
    public bool IsEnergyFull()
    {
        ItemConfig item = GetItemConfig(ENERGY_ID);
        // Full means count has reached or passed count_limit.
        return item.count >= item.count_limit;
    }

    /// <summary>
    /// Returns false without any change when energy is short. Otherwise subtracts without clamping
    /// and, if energy is now below its limit and no refill timer is running, starts one; a timer
    /// that already exists is left as it is.
    /// </summary>
    public bool UseEnergy(int amount)
    {
        if (GetItemConfig(ENERGY_ID).count < amount)
            return false;

        UpdateItemConfig(ENERGY_ID, -amount, false);
        ItemConfig item = GetItemConfig(ENERGY_ID);
        if (TimerManager.Instance.GetBgTimer(TIMER_ENERGY) == null
            && item.count < item.count_limit)
        {
            TimerManager.Instance.AddOrUpdateBgTimer(TIMER_ENERGY, 0, ENERGY_REFILL_TIME, 0);
        }
        return true;
    }

    /// <summary>
    /// Price is price1_count per missing energy point, paid in the item named by price1; e.g.
    /// price1_count 2, limit 5 and count 1 cost 8. Adding count_limit with clamping then fills
    /// energy exactly to the limit, and when energy is already full the price is 0 and the call
    /// still succeeds.
    /// </summary>
    public bool RefillEnergy()
    {
        ItemConfig refill = GetItemConfig(ENERGY_ID);
        ItemConfig currency = GetItemConfig(refill.price1);
        int price = refill.price1_count * (refill.count_limit - refill.count);
        if (currency.count >= price)
        {
            UpdateItemConfig(refill.price1, -price);
            UpdateItemConfig(ENERGY_ID, refill.count_limit);
            return true;
        }
        return false;
    }
    #endregion

}
