using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// An item row: the currencies, exp, energy and one row per weapon; count is the player's stock.
    /// </summary>
    [Serializable]
    public class ItemConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        public int count;

        [Column(Upgrade = true)]
        public int count_limit;

        [Column(Upgrade = true)]
        public string price1;

        [Column(Upgrade = true)]
        public int price1_count;

        [Column(Upgrade = true)]
        public string price2;

        [Column(Upgrade = true)]
        public int price2_count;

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
