/*
 * Timed offer row stored through the ORM, paired with a background timer named "TIMER_LTO_" plus
 * the key. Init must run once to reattach a triggered offer to its timer, and it recreates the
 * timer when none is found. Offer starts or removes that timer and then writes the row back
 * through ak_GameData. bgTimer and inited are marked ignored by the ORM.
 */
using System;

using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;

using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    [Serializable]
    public class LtoInfo : IDataItem<string>
    {
        [Column(Ignore = true)]
        public BgTimer bgTimer;

        [Column(Ignore = true)]
        public bool inited = false;

        [Column(IsPrimaryKey = true)]
        public string key;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public int time;

        [Column(Upgrade = true)]
        public int type;

        [Column(Upgrade = true)]
        public string price;

        [Column(Upgrade = true)]
        public float price_count;

        [Column(Upgrade = true)]
        public float old_price;

        [Column(Upgrade = true)]
        public bool adfree;

        [Column(Upgrade = true)]
        public string rewards;

        [Column(Upgrade = true)]
        public string discount;

        [Column(Upgrade = true)]
        public string trigger;

        public bool triggered = false;

        public LtoInfo()
        {

        }

        public string GetTimeStr()
        {
            // Returns null until Init or Offer(true) has attached a timer, and again after
            // Offer(false) clears it.
            return bgTimer == null ? null : bgTimer.GetTimeStr();
        }

        public void Init()
        {
            // The inited guard turns repeated calls into no-ops, so the timer lookup happens at
            // most once per instance.
            if (!inited)
            {
                inited = true;

                if (triggered)
                {
                    bgTimer = TimerManager.Instance.GetBgTimer("TIMER_LTO_" + key);

                    // A triggered offer whose timer is missing gets a fresh one through
                    // Offer(true), which also saves the row.
                    if (bgTimer == null)
                    {
                        this.Offer(true);
                    }
                }
            }
        }

        public void Offer(bool triggerFlag)
        {
            triggered = triggerFlag;

            if (triggered)
            {
                // Passes time and trigger to the timer manager under this offer's timer name, and
                // keeps the returned timer so GetTimeStr can read it.
                bgTimer = TimerManager.Instance.AddOrUpdateBgTimer("TIMER_LTO_" + key, time, 
                    0, 0, trigger);
            }
            else
            {
                TimerManager.Instance.RemoveBgTimer("TIMER_LTO_" + key);

                bgTimer = null;
            }

            // Both branches end here, so every change of the triggered flag is saved.
            ak_GameData.Instance.Update<LtoInfo>(this);
        }

        public override bool Equals(object obj)
        {
            // Equality compares keys only, and obj is cast without a type check.
            return key.Equals(((LtoInfo)obj).key);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        { 
            get { return key; } 
            set { key = value; }
        }
    }
}
