/*
 * Data row keyed by id that holds integer enemy values such as level, HP and shield HP. DataId
 * mirrors id and is marked Ignore, so it is not stored as a column.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class EnemyParament : IDataItem<string>
    {
		/// <summary>
		/// Equality casts obj to EnemyParament and compares ids only.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.id.Equals(((EnemyParament)obj).id);
		}
		
		
		
		#region IDataItem implementation
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade = true)]
		public int enemyLV;
		
		[Column(Upgrade = true)]
		public int enemyHP;
        [Column(Upgrade = true)]
        public int normal;
        [Column(Upgrade = true)]
        public int elite;
        [Column(Upgrade = true)]
        public int shield;
        [Column(Upgrade = true)]
        public int shieldHP;
        [Column(Upgrade = true)]
        public int friendHP;
        [Column(Upgrade = true)]
        public int OilDamage;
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
