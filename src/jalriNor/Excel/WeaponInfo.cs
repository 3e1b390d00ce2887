/*
 * Weapon configuration row stored through the ORM and keyed by id, with a check of whether its
 * next upgrade can be afforded. IsUpgradeAvailable first rejects locked weapons and weapons at
 * max_level. It then looks up the upgrade config for the weapon's type at level + 1. Finally it
 * compares the owned count of that config's cost item against the cost amount.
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
    public class WeaponInfo : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;
        
        [Column(Upgrade = true)]
        public string type;

        [Column(Upgrade = true)]
        public string name;

        [Column(Upgrade = true)]
        public string description;

        [Column(Upgrade = true)]
        public int level;

        [Column(Upgrade = true)]
        public int max_level;

        [Column(Upgrade = true)]
        public bool locked;

        [Column(Upgrade = true)]
        public bool equipped;

        [Column(Upgrade = true)]
        public string icon;

        [Column(Upgrade = true)]
        public string material;

        [Column(Upgrade = true)]
        public string reserved;

        [Column(Upgrade = true)]
        public int unlock_level;

        public WeaponInfo()
        {

        }

        public bool IsUpgradeAvailable()
        {
            if (locked)
            {
                // need to unlock first
                return false;
            }

            // At max_level there is no next level, so no upgrade lookup is made.
            if (level == max_level)
            {
                return false;
            }

            // For example, a weapon at level 2 reads the upgrade for level 3, whose cost_type
            // names the item to spend.
            UpgradeConfig upgradeInfo = ak_GameData.Instance.GetUpgradeInfo(type, level + 1);
            ItemConfig item = ak_GameData.Instance.GetItemConfig(upgradeInfo.cost_type);

            
            // For example, with cost_amount 100, owning 80 returns false and owning exactly 100
            // passes.
            if (item.count < upgradeInfo.cost_amount)
            {
                // not enough items
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            // Equality compares ids only, and obj is cast without a type check.
            return id.Equals(((WeaponInfo)obj).id);
        }

        [Column(Ignore = true)]
        public virtual string DataId
        { 
            get { return id; }
            set { id = value; }
        }
    }
}
