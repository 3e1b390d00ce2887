/*
 * Holds one spawn row for the ORM, keyed by id, with every setting kept as text. ak_Item.Generate
 * reads it in three places: it loads the prefab at "Prefabs/" plus prefab_url, and it parses
 * spawn_position and spawn_rotation through ak_Vector3 into a world position and Euler angles.
 */
using System;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;

namespace jalriNor.Excel
{
    /// <summary>
    /// An enemy or item spawned by a level: prefab, place, mission and AI settings.
    /// </summary>
    [Serializable]
    public class SpawnItemConfig : IDataItem<string>
    {
        [Column(IsPrimaryKey = true)]
        public string id;

        [Column(Upgrade = true)]
        public string prefab_url;

        [Column(Upgrade = true)]
        public string spawn_position;

        [Column(Upgrade = true)]
        public string spawn_rotation;

        [Column(Upgrade = true)]
        public string mission_type;

        [Column(Upgrade = true)]
        public string ai_events;

        [Column(Upgrade = true)]
        public string reserved;

        [Column(Upgrade = true)]
        public string entity_type;

        [Column(Upgrade = true)]
        public string char_tag;

        [Column(Upgrade = true)]
        public string armoured_level;

        [Column(Upgrade = true)]
        public string group_id;

        [Column(Upgrade = true)]
        public string sight;

        /// <summary>
        /// Carries no value of its own: it reads and writes id.
        /// </summary>
        [Column(Ignore = true)]
        public virtual string DataId
        {
            get { return id; }
            set { id = value; }
        }
    }
}
