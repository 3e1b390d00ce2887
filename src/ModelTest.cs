/*
 * Lazily built singleton that loads three config tables from a SQLite ORM model into string-keyed
 * dictionaries and serves lookups by id. Instance creates the object and runs Init once. Init
 * builds the nested Model, which reads "game.db" and uses one static ArcheryKillerGenerator shared
 * by all Model instances. It then fills each dictionary through initTable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using jalriNor.Excel;
using jalriNor.Datas.Sqlites;
using jalriNor.Datas.Sqlites.Orm;

public class ModelTest {

    private static ModelTest sInstance;
    public Model model;

    private static Generator sGenerator;

    public Dictionary<string, StageConfig> StageConfigs = new Dictionary<string, StageConfig>();
    public Dictionary<string, WaveConfig> WaveConfigs = new Dictionary<string, WaveConfig>();
    public Dictionary<string, SpawnItemConfig> SpawnItemInfos = new Dictionary<string, SpawnItemConfig>();

    public ModelTest() {
    }
    
	
    #region --orm数据

    public class Model : SqliteOrmModel {

        #region 构建数据库模型
        public Model() : base() {
        }
        #endregion


        #region 重构部分
        // 返回绑定的 DataBase 名称
        protected override string GetDbName() {
            return "game.db";
        }



         // 子类提供各自的生成器
        protected override Generator NewGenerator() {
            // Created on first request and cached in the static field, so any later Model instance
            // reuses the same generator.
            if (sGenerator == null)
            {
                sGenerator = new ArcheryKillerGenerator();
            }
            return sGenerator;
        }



        #endregion
    }
    #endregion


    public static ModelTest Instance
    {
        get
        {
            // The first access both constructs the instance and loads all three tables.
            if (sInstance == null) {
                sInstance = new ModelTest();
                sInstance.Init();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Calling Init again on the same instance adds every key a second time, and Dictionary.Add
    /// throws ArgumentException.
    /// </summary>
    public void Init() {
        model = new Model();


        //保存所有单子的数据到本地
        initTable<StageConfig>(ref StageConfigs);
        initTable<WaveConfig>(ref WaveConfigs);
        initTable<SpawnItemConfig>(ref SpawnItemInfos);
    }

    /// <summary>
    /// Each row is keyed by the value of its first public field from reflection, cast to string. A
    /// non-string first field throws InvalidCastException, and two rows with the same key make Add
    /// throw ArgumentException.
    /// </summary>
    private void initTable<T>(ref Dictionary<string, T> dic)
        where T : class
    {
        var temps = model.SelectAll<T>();
        for (int i = 0; i < temps.Count; i++)
        {
            FieldInfo[] fs = temps[i].GetType().GetFields();
            dic.Add((string)fs[0].GetValue(temps[i]), temps[i]);
        }
    }
    
    
    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown id rather than returning
    /// null.
    /// </summary>
    public StageConfig GetStageConfigById(string id)
    {
        return StageConfigs[id];
    }

    public WaveConfig GetWaveConfigById(string id)
    {
        return WaveConfigs[id];
    }

    public SpawnItemConfig GetSpawnItemInfoById(string id)
    {
        return SpawnItemInfos[id];
    }
    
}
