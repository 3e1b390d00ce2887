/*
 * Maps classes to database tables. A caller opens a connection, checks, creates or drops tables,
 * and then inserts, updates, deletes or selects rows by class. Table checks and creation come in
 * three forms: by instance, by generic type, or by runtime Type. Bulk insert and select-all also
 * accept a runtime Type together with an untyped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.Orm
{
    public interface IOrm
    {
        void OpenConnection(string connectionString);

        void CloseConnection();

        bool IsTableExist<T>(T t) where T : class;

        bool IsTableExist<T>() where T : class;

        bool IsTableExist(Type type);

        void CreateTable<T>() where T : class;

        void CreateTable<T>(T t) where T : class;

        void CreateTable(Type type);

        void DropTable<T>() where T : class;

        void Insert<T>(T t) where T : class;

        void BulkInsert<T>(List<T> list) where T : class;

        void BulkInsert(IList list, Type type);

        void Delete<T>(T t) where T : class;

        void DeleteAll<T>() where T : class;

        void Update<T>(T t) where T : class;

        void InsertOrUpdate<T>(T t) where T : class;

        List<T> SelectAll<T>() where T : class;

        IList SelectAll(Type type);
    }
}
