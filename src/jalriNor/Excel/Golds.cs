/*
 * Holds one gold pack row for the ORM, with id as the primary key. DataId has no storage of its
 * own: it reads and writes id, so the two never differ.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// One purchasable golds pack row.
    /// </summary>
    [Serializable]
    public class Golds : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string price_dollars;

        [Column(Upgrade = true)]
        public int count;

        [Column(Upgrade = true)]
        public string icon;

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
