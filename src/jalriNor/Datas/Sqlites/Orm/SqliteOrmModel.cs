using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A database file under Application.persistentDataPath, created and seeded by the subclass's generator when a
    /// table is missing. SelectAll reads a table once and then hands back the same list of row objects, so changes
    /// made to a row anywhere are seen everywhere and saved with Update.
    /// </summary>
    public abstract class SqliteOrmModel
    {
        private readonly IOrm orm = new SqliteOrm();

        private readonly Dictionary<Type, IList> tables = new Dictionary<Type, IList>();

        protected SqliteOrmModel()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            orm.OpenConnection("Data Source=" + Path.Combine(Application.persistentDataPath, GetDbName()));
            NewGenerator().Generate(orm);
        }

        protected abstract string GetDbName();

        protected abstract Generator NewGenerator();

        public List<T> SelectAll<T>() where T : class
        {
            IList rows;
            if (!tables.TryGetValue(typeof(T), out rows))
            {
                tables[typeof(T)] = rows = orm.SelectAll<T>();
            }
            return (List<T>)rows;
        }

        public void Update<T>(T t) where T : class
        {
            orm.Update(t);
        }

        public void InsertOrUpdate<T>(T t) where T : class
        {
            orm.InsertOrUpdate(t);
        }
    }
}
