using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// A wave row, keyed by its id.
    /// </summary>
    [Serializable]
    public class WaveConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
