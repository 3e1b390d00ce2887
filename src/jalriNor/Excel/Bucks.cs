/*
 * Data row mapped through the jalriNor ORM attributes, with id as its primary key. DataId reads
 * and writes id for IDataItem and is kept out of the columns.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class Bucks : IDataItem<string>
    {
		/// <summary>
		/// Rows are equal when their ids match; the cast throws InvalidCastException for an object
		/// of another type.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.id.Equals(((Bucks)obj).id);
		}

		
		
		#region IDataItem implementation
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade = true)]
		public string price_dollars;
		
		[Column(Upgrade = true)]
		public int count;
		
		[Column(Upgrade = true)]
		public string icon;
		
		[Column(Upgrade = true)]
		public bool adfree;

        [Column(Upgrade = true)]
        public int vip_point;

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
