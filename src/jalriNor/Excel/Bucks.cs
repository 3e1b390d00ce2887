using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    /// <summary>
    /// One purchasable bucks pack row from the data table.
    /// </summary>
    [Serializable]
    public class Bucks : IDataItem<string>
    {
		public override bool Equals(object obj)
		{
			// Equality uses only id and throws if obj is not a Bucks; GetHashCode is not
			// overridden to match.
			return this.id.Equals(((Bucks)obj).id);
		}

		
		
		#region IDataItem implementation
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(IsPrimaryKey = true)]
		public string id;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public string price_dollars;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public int count;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public string icon;
		
		[jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
		public bool adfree;

        [jalriNor.Datas.Sqlites.Orm.Attributes.Column(Upgrade = true)]
        public int vip_point;

		/// <summary>
		/// Ignore keeps this alias of id out of the stored columns.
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
