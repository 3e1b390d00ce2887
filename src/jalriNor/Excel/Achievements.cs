/*
 * One row of the achievements table, mapped to columns by ORM attributes. Init builds a boolean
 * expression from the condition string, and Done evaluates that expression. UpdateAchievementData
 * takes an achievement type, finds the first unfinished achievement of that type, and adds the
 * amount to the matching GameContext counter. If that achievement then evaluates as done, it shows
 * a banner for it.
 */
namespace jalriNor.Excel
{
    using UnityEngine;
    using jalriNor.Datas.Sqlites.Orm.Attributes;
    using jalriNor.Datas.Sqlites.Orm;
    using System;
    using System.Collections.Generic;
    using jalriNor.Cs;

    /*ID	数量	Type	名称	描述	达成条件	奖励类型	数量	图片
          3	1		历史最远击杀距离:1	胜利著名!	3	diamond	100	"label3.png"*/
    [Serializable]
    public class Achievements : IDataItem<string>
    {
        /// <summary>
        /// Ignored columns are runtime-only state and are not stored in the table.
        /// </summary>
        [Column(Ignore=true)]
        public GameContextBoolExpression  expression;
        [Column(Ignore=true)]
        public GameObject button;

        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string type;

        [Column(Upgrade = true)]
        public string number;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public string condition;

        [Column(Upgrade = true)]
        public string reward_id;

        [Column(Upgrade = true)]
        public int reward_count;

        public bool claimed;

        [Column(Upgrade = true)]
        public string icon;

        [Column(Upgrade = true)]
        public string reward_icon;
        public void Init()
        {
            button = null;
            // Init must run before Done, because Done calls Value() on this expression and it is
            // null until Init assigns it.
            expression = GameContextBoolExpression.Get(condition);
        }

        public bool Done()
        {
            return expression.Value();
        }
        public static void UpdateAchievementData(AchievementType type, int amount)
        {
            // The enum's integer value selects the group; a value of 3, for example, gives
            // "type3".
            string typeStr = string.Format("type{0}", (int)type);
            List<Achievements> achievements;
            Achievements unDoneAchievement = null;

            // Get the first undone achievement of current type.
            achievements = ak_GameData.Instance.GetAchievements(typeStr);
            // Only the first unfinished achievement, in the order returned by GetAchievements, is
            // checked afterwards.
            for (int i = 0; i < achievements.Count; i++)
            {
                if (!achievements[i].Done())
                {
                    unDoneAchievement = achievements[i];
                    break;
                }
            }
            // When every achievement of this type is already done, the counter is not updated at
            // all.
            if (unDoneAchievement == null)
                return;

            // Update the context variable.
            switch (type)
            {
                case AchievementType.Kill:
                    GameContext.Instance.achv_killed_total += amount;
                    break;
                case AchievementType.Mission:
                    GameContext.Instance.achv_cleared_stage += amount;
                    break;
                case AchievementType.Headshot:
                    GameContext.Instance.achv_headshot_total += amount;
                    break;
                case AchievementType.Assasin:
                    GameContext.Instance.achv_assassin_kill_total += amount;
                    break;
                case AchievementType.KillElite:
                    GameContext.Instance.achv_elite_kill_total += amount;
                    break;
                case AchievementType.Bow:
                    // Owned bows is set to the amount, whereas every other case adds to its
                    // counter.
                    GameContext.Instance.achv_bow_owned = amount;
                    break;
            }
            // Only this one achievement is checked, so an amount that completes several at once
            // announces only the first.
            if (unDoneAchievement.Done())
            {
                ak_AchievementState.ShowBanner(unDoneAchievement);
            }
        }


        public override bool Equals(object obj)
        {
            // Equality compares ids only and casts obj directly, so it expects another
            // Achievements instance.
            return id.Equals(((Achievements)obj).id);
        }
        /// <summary>
        /// DataId reads and writes the same id field as the primary key, and is itself excluded
        /// from mapping.
        /// </summary>
        [Column(Ignore=true)]
        public virtual string DataId
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
    }
}
