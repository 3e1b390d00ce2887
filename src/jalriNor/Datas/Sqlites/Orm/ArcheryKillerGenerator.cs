/*
 * Gives the generator the list of row types and, for each type, the rows built from the seed JSON.
 * The seed is loaded on first use and kept. Each cell is unwrapped from JsonData to a plain value
 * and converted to its field's type by SqliteOrm.ToField.
 */
using System;
using System.Collections;
using System.Reflection;
using LitJson;
using UnityEngine;
using jalriNor.Excel;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// The game's tables, seeded from Resources "Data/game": one JSON object with an array per table, its first
    /// entry the column names and each further entry a row's values in that order.
    /// </summary>
    public class ArcheryKillerGenerator : Generator
    {
        private JsonData seed;

        protected override Type[] Tables()
        {
            return new Type[] { typeof(StageConfig), typeof(StarCondConfig), typeof(ItemConfig), typeof(RewardConfig), typeof(LevelupConfig),
                typeof(WeaponInfo), typeof(UpgradeConfig), typeof(Achievements), typeof(DailyRewardInfo), typeof(LtoInfo), typeof(Bucks),
                typeof(Golds), typeof(EnemyParament), typeof(SpawnItemConfig), typeof(EnemyWeaponConfig), typeof(WaveConfig) };
        }

        protected override IList Rows(Type type)
        {
            if (seed == null)
            {
                seed = JsonMapper.ToObject(((TextAsset)Resources.Load("Data/game")).text);
            }
            ArrayList rows = new ArrayList();
            // A table with only the header row gives an empty list.
            JsonData table = seed[type.Name];
            for (int r = 1; r < table.Count; r++)
            {
                object row = Activator.CreateInstance(type);
                for (int c = 0; c < table[0].Count; c++)
                {
                    // Each cell is matched by position to its header name. A header that names no
                    // public field makes GetField return null, and SetValue then throws.
                    FieldInfo field = type.GetField((string)table[0][c]);
                    field.SetValue(row, SqliteOrm.ToField(Value(table[r][c]), field.FieldType));
                }
                rows.Add(row);
            }
            return rows;
        }

        private static object Value(JsonData data)
        {
            if (data.IsString) return (string)data;
            if (data.IsBoolean) return (bool)data;
            if (data.IsInt) return (int)data;
            // Any value that is not a string, bool or int is read as double, and ToField converts
            // it, for example 2.5 into a float field.
            return (double)data;
        }
    }
}
