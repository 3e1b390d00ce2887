/*
 * Data row for a reward entry with up to two reward id and count pairs, keyed by its id column.
 * DataId mirrors id and is ignored as a column.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class DailyRewardInfo : IDataItem<string>
    {
		/// <summary>
		/// Equality compares ids only, after casting obj to DailyRewardInfo.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.id.Equals(((DailyRewardInfo)obj).id);
		}

		
		
		#region IDataItem implementation
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade = true)]
		public string name;
		
		[Column(Upgrade = true)]
		public string description;

        [Column(Upgrade = true)]
        public string icon;
		
		[Column(Upgrade = true)]
		public string icon2;

        [Column(Upgrade = true)]
        public string reward_id;

        [Column(Upgrade = true)]
        public int reward_count;

        [Column(Upgrade = true)]
        public string reward_id2;
		
		[Column(Upgrade = true)]
		public int reward_count2;

        /// <summary>
        /// Unlike the other fields, claimed carries no Column attribute.
        /// </summary>
        public bool claimed;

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
