/*
 * Stage configuration row stored through the ORM, together with the scoring and reward logic run
 * when a stage finishes. Completion is kept as a bit mask: bits 0–2 (values 1, 2, 4) are the three
 * stars and bit 3 (value 8) means cleared. CalcStarNumber builds a mask for the current run from
 * star_conds. HanleRewards grants the base rewards, plus the extra rewards the first time all
 * three star bits are held. UpdateStageStarNum merges the run's mask into star_completed and saves
 * the row, so HanleRewards must be called before it. The static helpers read the same mask layout
 * from a plain int.
 */
using System;
using System.Globalization;
using System.Linq;

using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;

using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class StageConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string chapter_id;
        
        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public string win_description;

        [Column(Upgrade = true)]
        public string fail_description;

        [Column(Upgrade = true)]
        public int energy_count;

        [Column(Upgrade = true)]
        public string star_conds;

        [Column(Upgrade = true)]
        public string reward_base;

        [Column(Upgrade = true)]
        public string reward_ex;

        [Column(Upgrade = true)]
        public int power;

        [Column(Upgrade = true)]
        public string arrow_types;

        [Column(Upgrade = true)]
        public string skill;

        [Column(Upgrade = true)]
        public string level_file;

        [Column(Upgrade = true)]
        public string camera_limits;

        [Column(Upgrade = true)]
        public string stage_blocks;

        /// <summary>
        /// Stored completion mask with bits 0–2 for stars and 8 for cleared; within this class only
        /// UpdateStageStarNum changes it.
        /// </summary>
        public int star_completed;

        public StageConfig()
        {

        }

        /// <summary>
        /// Always sets the cleared bit 8, then sets bit j when condition j holds. For example, with
        /// three conditions where the first and third pass, the result is 8|1|4 = 13. Unknown
        /// condition ids leave their bit clear.
        /// </summary>
        public int CalcStarNumber()
        {
            // star_conds is a comma-separated list of condition ids, and each id's position j in
            // the list decides bit j.
            string[] conditions = star_conds.Split(',');

            int result = 0;

            result |= 8;
            
            // j mapping to the shift
            for (int j = 0;  j < conditions.Length; j++)
            {
                StarCondConfig current = ak_GameData.Instance.GetStarCond(conditions[j]);
                // IGNORE non-exites star condition
                if (current == null)
                {
                    continue;
                }

                string condition = current.decision;
                float condVal = current.GetStarTargetValue();
                // number is parsed with the invariant culture, so a '.' decimal separator works
                // under any device locale; a non-numeric value throws FormatException.
                float target = float.Parse(current.number, CultureInfo.InvariantCulture);

                // decision is the operator text, applied to the live value from GetStarTargetValue
                // and the parsed target.
                if (ak_OperatorHelper.PaserOperator(condition, condVal, target))
                {
                    // j & 31 keeps the shift count within 0..31.
                    result |= 1 << (j & 31);
                }
            }

            return result;
        }

        /// <summary>
        /// Base rewards are granted on every call, whatever starNum is; ids that resolve to no
        /// RewardConfig are skipped.
        /// </summary>
        public void HanleRewards(int starNum)
        {
            // force reward the base reward
            string[] rb = reward_base.Split(',');

            // reward_base holds comma-separated reward ids.
            for (int i = 0; i < rb.Length; i++)
            {
                RewardConfig current = ak_GameData.Instance.GetRewardConfig(rb[i]);
                if (current == null)
                {
                    continue;
                }

                // Extra Handle for Exp
                // Note: the next/cur level will be check.
                if (current.reward_type.Equals(ak_GameData.EXP_ID))
                {
                    // Runs before the item update below; onGetExp computes the new level from
                    // CurrentExp() plus this amount.
                    onGetExp(current.count);
                }

                // increment the final amout of the rewards
                ak_GameData.Instance.UpdateItemConfig(current.reward_type,
                    current.count,
                    true);
            }

            // Extra rewards are given once, only when this run completes the three star bits and
            // the stored mask did not already hold them. For example, with stored 8|1|2 = 11 and a
            // run of 13: (11|13)&7 = 7 and 11&7 = 3, so they are granted. This depends on
            // star_completed not yet being updated.
            if (((star_completed | starNum) & 7) == 7
                && (star_completed & 7) != 7)
            {
                string[] re = reward_ex.Split(',');

                for (int i = 0; i < re.Length; i++)
                {
                    RewardConfig current = ak_GameData.Instance.GetRewardConfig(re[i]);
                    if (current == null)
                    {
                        continue;
                    }

                    // increment the final amout of the rewards
                    ak_GameData.Instance.UpdateItemConfig(current.reward_type,
                        current.count,
                        true);
                }
            }
        }

        /// <summary>
        /// Checks whether the exp total after this gain reaches the next level. On a level-up it
        /// unlocks weapons for the new level and grants the level's reward when it is bucks or
        /// golds. It then picks an icon path and queues a delayed level-up dialog.
        /// </summary>
        private void onGetExp(int expAmount)
        {
            // check if the exp is enough to do update
            LevelupConfig curLevelup = ak_GameData.Instance.GetCurrentLevelup();
            LevelupConfig nexLevelup = ak_GameData.Instance.GetNextLevelup();

            LevelupConfig newLevelup = ak_GameData.Instance.GetLeveupByExp(ak_GameData.Instance.CurrentExp() + expAmount);

            // Both must hold: the new level reaches the next level, and the resolved levelup entry
            // differs from the current one.
            if (newLevelup.level >= nexLevelup.level
            && curLevelup != newLevelup)
            {
                // process UnlockWeaponOnLevelup
                ak_GameData.Instance.UnlockWeaponOnLevelup(newLevelup.level);

                ItemConfig item = ak_GameData.Instance.GetItemConfig(newLevelup.type);

                if (item != null)
                {
                    string path = string.Empty;

                    // Only bucks and golds are added to inventory here; a weapon reward only
                    // supplies its icon, and any other item leaves path empty.
                    if (item.id == ak_GameData.BUCKS_ID)
                    {
                        // increment the final amout of the rewards
                        ak_GameData.Instance.UpdateItemConfig(item.id,
                            newLevelup.count,
                            true);

                        path = "UI/all_01.bucks_2_pic";
                    }
                    else if (item.id == ak_GameData.GOLDS_ID)
                    {
                        // increment the final amout of the rewards
                        ak_GameData.Instance.UpdateItemConfig(item.id,
                            newLevelup.count,
                            true);

                        path = "UI/all_01.gems_2_pic";
                    }
                    else if (item.id.Contains("P_weapon"))
                    {
                        // The icon comes from the weapon whose id equals the item id.
                        path = ak_GameData.Instance.GetWeaponInfo(item.id).icon;
                    }

                    ak_RewardAdpter rewardAdpter = new ak_RewardAdpter(newLevelup.type,
                        path,
                        newLevelup.count);

                    // Delay the count display
                    Handler.Instance.HandleDelay(delegate (Handler.Message message)
                    {
                        // Inside the delayed callback the dialog opens only if ak_CompleteState is
                        // still the current UI; otherwise the current UI is only logged.
                        if (DoodleLegion.Instance.UICurrent() is ak_CompleteState)
                        {
                            // Do the weapon unlock in the complete view
                            if (newLevelup.type.Contains("P_weapon") 
                            && !ak_GameData.Instance.GetWeaponInfo(newLevelup.type).locked)
                            {
                                // This check runs when the callback fires, after
                                // UnlockWeaponOnLevelup above has already executed for this level.
                                return;
                            }

                            // Passes the reward and the old and new level numbers, which the
                            // closure captured from the enclosing method.
                            DoodleLegion.Instance.UINext<ak_LevelUpDialog>(rewardAdpter, curLevelup.level, newLevelup.level, null);
                        }
                        else
                        {
                            Debug.Log(DoodleLegion.Instance.UICurrent());
                        }

                    }, 1.0f, true);
                }
            }
        }

        /// <summary>
        /// Merges bits with OR, so stars and the cleared flag are never removed, and the row is
        /// saved only when a new bit appears. For example, stored 9 with new 12 gives 9|12 = 13, so
        /// 13 is saved; a new value of 8 leaves 9 and skips the save.
        /// </summary>
        public void UpdateStageStarNum(int newStarNum)
        {
            if (star_completed != (star_completed | newStarNum))
            {
                star_completed |= newStarNum;

                // update the stage complete situation
                ak_GameData.Instance.Update<StageConfig>(this);
            }
        }

        /// <summary>
        /// check if the stage is already cleared
        /// </summary>
        /// <returns>the result check</returns>
        public bool StageCleared()
        {
            // Reads bit 3, which CalcStarNumber sets on every run.
            return (star_completed & 8) != 0;
        }

        /// <summary>
        /// check if the star is cleared at `index`
        /// </summary>
        /// <param name="index">star index</param>
        /// <returns>the check result</returns>
        public bool StarClearAt(int index)
        {
            // Indexes 0–2 are the stars; index 3 gives the same answer as StageCleared.
            return (star_completed & (1 << index)) != 0;
        }

        public bool IsFullStar()
        {
            // True only when bits 0–2 are all set; the cleared bit is not counted.
            return IsFullStar(star_completed);
        }

        public static bool IsCleared(int completed)
        {
            // Same test as StageCleared, applied to any mask.
            return (completed & 8) != 0;
        }

        public static bool IsFullStar(int completed)
        {
            // Masks with 7, so for example 15 and 7 pass, while 13 fails.
            return (completed & 7) == 7;
        }

        /// <summary>
        /// Masks off the cleared bit, then each n &amp;= n-1 clears the lowest set bit. For
        /// example, 13 becomes 5 (101), then 4, then 0, which counts 2 stars.
        /// </summary>
        public static int CalcStarCount(int starNum)
        {
            int starCount = 0;
            starNum &= 7;
            while(starNum != 0)
            {
                starNum &= starNum - 1;
                starCount++;
            }

            return starCount;
        }

        public override bool Equals(object obj)
        {
            // Equality compares ids only, and obj is cast without a type check.
            return id.Equals(((StageConfig)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        { 
            get { return id; }
            set { id = value; }
        }
    }
}
