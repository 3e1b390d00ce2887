using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    /// <summary>
    /// Enemy stat row for one enemy level.
    /// </summary>
    [Serializable]
    public class EnemyParament : IDataItem<string>
    {
		public override bool Equals(object obj)
		{
			// Compares by id only; passing a non-EnemyParament throws.
			return this.id.Equals(((EnemyParament)obj).id);
		}
		
		
		
		#region IDataItem implementation
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(IsPrimaryKey = true)]
		public string id;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public int enemyLV;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public int enemyHP;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int normal;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int elite;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int shield;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int shieldHP;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int friendHP;
        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int OilDamage;
		/// <summary>
		/// DataId mirrors id for IDataItem and is not stored.
		/// </summary>
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Ignore=true)]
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
