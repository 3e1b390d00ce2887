using System;

using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;

using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class StarCondConfig : IDataItem<string>
    {
        /// <summary>
        /// Text for a missing star condition.
        /// </summary>
        public const string StarCondNullDesc = "XXX : star cond is NULL";

        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string reward_info;

        [Column(Upgrade = true)]
        public string decision;

        [Column(Upgrade = true)]
        public string number;

        [Column(Upgrade = true)]
        public string ui_description;

        /// <summary>
        /// get the current value of the star condition target
        /// </summary>
        /// <returns>the target value</returns>
        public float GetStarTargetValue()
        {
            ak_InGameManager ins = SingletonScript<ak_InGameManager>.Instance;
            float val = 0.0f;
            switch (reward_info)
            {
                case "remain_hp":                                   // the hp point remain after game over
                    val = ins.player.GetComponent<ak_PlayerHealth>().currentHealth;
                    break;
                case "used_time":                                   // the used time to complete the stage
                    val = ins.timer.currentTime;
                    break;
                case "headshot":                                    // the head shoot count for stage
                    val = ins.GetHeadShootCount();
                    break;
                case "nospecialarrow":                              // use the special arrow or not
                    // 1 means special arrows were used, despite the key name; the decision
                    // operator must read it that way.
                    val = ins.UseSpecialArrow ? 1 : 0;
                    break;
                case "accuracy":                                    // the hit rate for the stage
                    val = ins.GetHitRate();
                    break;
                case "enemycount":                                  // the enemy count at the end of stage
                    val = ins.WaveManager.getEnemyAliveCount();
                    break;
                case "allalive":                                    // all actor is alive at the end of stage
                    // Returns -1 or 999 instead of 1 or 0, so a single threshold in the table can
                    // tell the two results apart.
                    val = ins.WaveManager.IsFriendAllAlive() ? -1 : 999;
                    break;
                case "clear":                                       // stage is cleared
                    // Always 1, since the stage is complete when this is evaluated.
                    val = 1f;
                    break;
            }

            return val;
        }

        public override bool Equals(object obj)
        {
            return id.Equals(((StarCondConfig)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        { 
            get { return id; }
            set { id = value; }
        }
    }
}
