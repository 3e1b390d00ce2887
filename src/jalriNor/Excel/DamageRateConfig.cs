/*
 * Data row keyed by id that stores its normal, explosive and penetration values as strings. DataId
 * mirrors id outside the columns.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Unity;
using UnityEngine;

namespace jalriNor.Excel
{
    [Serializable]
    public class DamageRateConfig : IDataItem<string>
    {
		/// <summary>
		/// Equality casts obj to DamageRateConfig and compares ids only.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.id.Equals(((DamageRateConfig)obj).id);
		}
		
		
		
		#region IDataItem implementation
		[Column(IsPrimaryKey = true)]
		public string id;
		
		[Column(Upgrade = true)]
		public string normal;
		
		[Column(Upgrade = true)]
		public string explosive;
		
		[Column(Upgrade = true)]
		public string penetration;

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
