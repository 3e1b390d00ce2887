using System;

namespace jalriNor.Datas.Sqlites.Orm.Attributes
{
    /// <summary>
    /// Marks a stored member. IsPrimaryKey: the row id; Upgrade: a column of the shipped table data (columns
    /// without it hold the player's progress); Ignore: a runtime member that is not stored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }

        public bool Upgrade { get; set; }

        public bool Ignore { get; set; }
    }
}
