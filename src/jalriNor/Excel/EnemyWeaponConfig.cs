/*
 * Data row keyed by id that holds a weapon's prefab path, its numeric range, damage, hit rate and
 * timing values, and a reserved string. DataId mirrors id and is excluded from the columns.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class EnemyWeaponConfig : IDataItem<string>
    {
		/// <summary>
		/// Equality casts obj to EnemyWeaponConfig and compares ids only.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.id.Equals(((EnemyWeaponConfig)obj).id);
		}
		
		
		
		#region IDataItem implementation
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade = true)]
		public string prefab_url;
		
		[Column(Upgrade = true)]
		public float range;
		
		[Column(Upgrade = true)]
		public float max_damage;
		
		[Column(Upgrade = true)]
		public float hit_rate;
		
		[Column(Upgrade = true)]
		public float countdown_time;

        [Column(Upgrade = true)]
        public float attackCD;
		
		[Column(Upgrade = true)]
		public string reserved;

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
		#endregion
    }
}
