/*
 * Holds one reward row for the ORM, with id as the primary key. DataId is only a second name for
 * id, so a value set through one is read back through the other.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// A reward: count of the item or weapon reward_type.
    /// </summary>
    [Serializable]
    public class RewardConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string reward_type;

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
