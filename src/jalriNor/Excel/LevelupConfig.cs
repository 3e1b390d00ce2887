/*
 * Holds one player-level row for the ORM, keyed by id, with level, exp, type and count stored as
 * given. DataId reads and writes id itself, so setting either one changes both.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// A player level: reached at exp, rewarding count of type.
    /// </summary>
    [Serializable]
    public class LevelupConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public int level;

        [Column(Upgrade = true)]
        public int exp;

        [Column(Upgrade = true)]
        public string type;

        [Column(Upgrade = true)]
        public int count;

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
