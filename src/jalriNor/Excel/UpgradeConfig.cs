/*
 * Holds one upgrade row for the ORM: what the level costs, given by cost_type and cost_amount, and
 * the float stats of a weapon type at that level. DataId reads and writes id, so the IDataItem key
 * is the same "type_level" string.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// The stats and cost of a weapon type at one level; id is "type_level".
    /// </summary>
    [Serializable]
    public class UpgradeConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        /// <summary>
        /// The kind of cost is text and its quantity an int, so each is stored in its own column.
        /// </summary>
        [Column(Upgrade = true)]
        public string cost_type;

        [Column(Upgrade = true)]
        public int cost_amount;

        [Column(Upgrade = true)]
        public float base_atk;

        [Column(Upgrade = true)]
        public float speed;

        [Column(Upgrade = true)]
        public float stability;

        [Column(Upgrade = true)]
        public float convergent;

        [Column(Upgrade = true)]
        public float range;

        [Column(Upgrade = true)]
        public float arrow_atk;

        [Column(Upgrade = true)]
        public float normal_crt;

        [Column(Upgrade = true)]
        public float ex_rng;

        [Column(Upgrade = true)]
        public float ex_atk;

        [Column(Upgrade = true)]
        public float div_num;

        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
