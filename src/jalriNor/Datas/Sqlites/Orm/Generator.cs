using System;
using System.Collections;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// Creates each table of a database that it lacks and fills it with the shipped rows.
    /// </summary>
    public abstract class Generator
    {
        public void Generate(IOrm orm)
        {
            foreach (Type type in Tables())
            {
                if (!orm.IsTableExist(type))
                {
                    orm.CreateTable(type);
                    orm.BulkInsert(Rows(type), type);
                }
            }
        }

        protected abstract Type[] Tables();

        protected abstract IList Rows(Type type);
    }
}
