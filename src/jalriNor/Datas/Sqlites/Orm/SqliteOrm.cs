/*
 * Maps plain classes to SQLite tables by reflection. Columns picks the public instance fields and
 * Key picks the one marked primary key. Every statement is built from those names, with positional
 * @p parameters filled in by Command. One connection stays open between OpenConnection and
 * CloseConnection. BulkInsert sets a shared transaction field that Command attaches to every
 * command made meanwhile. Reads create objects by type and convert each cell back with ToField.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using jalriNor.Datas.Sqlites.Orm.Attributes;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// IOrm over Microsoft.Data.Sqlite: one table per class, named after it, one column per public field that is
    /// not marked Ignore; rows come back in insertion order.
    /// </summary>
    public class SqliteOrm : IOrm
    {
        private SqliteConnection connection;
        /// <summary>
        /// Set only during BulkInsert, so the inserts there all join one transaction.
        /// </summary>
        private SqliteTransaction transaction;

        public void OpenConnection(string connectionString)
        {
            connection = new SqliteConnection(connectionString);
            connection.Open();
        }

        public void CloseConnection()
        {
            connection.Close();
        }

        public bool IsTableExist<T>(T t) where T : class { return IsTableExist(typeof(T)); }

        public bool IsTableExist<T>() where T : class { return IsTableExist(typeof(T)); }

        public bool IsTableExist(Type type)
        {
            // The table name is passed as a parameter and compared as a value.
            using (SqliteCommand command = Command("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@p0", type.Name))
            {
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        public void CreateTable<T>() where T : class { CreateTable(typeof(T)); }

        public void CreateTable<T>(T t) where T : class { CreateTable(typeof(T)); }

        public void CreateTable(Type type)
        {
            FieldInfo key = Key(type);
            // Key throws InvalidOperationException when no field is marked primary key, so every
            // mapped class needs one.
            Execute(string.Format("CREATE TABLE {0} ({1})", type.Name, string.Join(",", Columns(type).Select(f =>
                Quote(f) + " " + SqlType(f.FieldType) + (f == key ? " PRIMARY KEY" : "")))));
        }

        public void DropTable<T>() where T : class
        {
            Execute("DROP TABLE IF EXISTS " + typeof(T).Name);
        }

        public void Insert<T>(T t) where T : class { Insert(t, typeof(T)); }

        public void BulkInsert<T>(List<T> list) where T : class { BulkInsert(list, typeof(T)); }

        public void BulkInsert(IList list, Type type)
        {
            // The using assigns the field so that Insert's commands pick up the transaction. If an
            // insert throws, the transaction is disposed without a commit, which rolls the batch
            // back.
            using (transaction = connection.BeginTransaction())
            {
                foreach (object t in list)
                {
                    Insert(t, type);
                }
                transaction.Commit();
            }
            transaction = null;
        }

        public void Delete<T>(T t) where T : class
        {
            FieldInfo key = Key(typeof(T));
            // Matches on the key value only, so t's other fields are not compared with the stored
            // row.
            Execute(string.Format("DELETE FROM {0} WHERE {1}=@p0", typeof(T).Name, Quote(key)), key.GetValue(t));
        }

        public void DeleteAll<T>() where T : class
        {
            Execute("DELETE FROM " + typeof(T).Name);
        }

        public void Update<T>(T t) where T : class
        {
            FieldInfo[] cols = Columns(typeof(T));
            FieldInfo key = Key(typeof(T));
            // Column values take @p0 to @p(n-1) and the key value takes @pn. Three columns give
            // SET a=@p0,b=@p1,c=@p2 WHERE key=@p3.
            Execute(string.Format("UPDATE {0} SET {1} WHERE {2}=@p{3}", typeof(T).Name,
                string.Join(",", cols.Select((f, i) => Quote(f) + "=@p" + i)), Quote(key), cols.Length),
                Values(t, cols).Concat(new[] { key.GetValue(t) }).ToArray());
        }

        public void InsertOrUpdate<T>(T t) where T : class
        {
            FieldInfo[] cols = Columns(typeof(T));
            // A row with the same key is updated in place from the incoming (excluded) values. It
            // keeps its rowid and so its position in SelectAll's order.
            Execute(InsertSql(typeof(T), cols) + string.Format(" ON CONFLICT({0}) DO UPDATE SET {1}", Quote(Key(typeof(T))),
                string.Join(",", cols.Select(f => Quote(f) + "=excluded." + Quote(f)))), Values(t, cols));
        }

        public List<T> SelectAll<T>() where T : class
        {
            // The cast holds because the non-generic overload creates a List of exactly this type.
            return (List<T>)SelectAll(typeof(T));
        }

        public IList SelectAll(Type type)
        {
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            FieldInfo[] cols = Columns(type);
            // ORDER BY rowid gives insertion order. Columns are listed by name so reader index i
            // matches cols[i].
            using (SqliteCommand command = Command(string.Format("SELECT {0} FROM {1} ORDER BY rowid", string.Join(",", cols.Select(Quote)), type.Name)))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object row = Activator.CreateInstance(type);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        cols[i].SetValue(row, ToField(reader.GetValue(i), cols[i].FieldType));
                    }
                    list.Add(row);
                }
            }
            return list;
        }

        /// <summary>
        /// Converts a stored or seed value to a field's type; NULL gives null.
        /// </summary>
        public static object ToField(object value, Type type)
        {
            // A SQLite INTEGER arrives as long and becomes an int or bool for its field. NULL is
            // set as null.
            return value is DBNull ? null : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static FieldInfo[] Columns(Type type)
        {
            // Fields without a Column attribute are mapped too. Every statement names its columns,
            // so the table's own column order does not matter.
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f =>
            {
                ColumnAttribute column = f.GetCustomAttribute<ColumnAttribute>();
                return column == null || !column.Ignore;
            }).ToArray();
        }

        private static FieldInfo Key(Type type)
        {
            return Columns(type).First(f => f.GetCustomAttribute<ColumnAttribute>() != null && f.GetCustomAttribute<ColumnAttribute>().IsPrimaryKey);
        }

        private static string Quote(FieldInfo field)
        {
            // Double quotes make SQLite read the field name as an identifier, even when it is a
            // keyword.
            return "\"" + field.Name + "\"";
        }

        private static string SqlType(Type type)
        {
            // Only int, bool and float are checked. Long, double and string fields all get TEXT.
            return type == typeof(int) || type == typeof(bool) ? "INTEGER" : type == typeof(float) ? "REAL" : "TEXT";
        }

        private static object[] Values(object t, FieldInfo[] cols)
        {
            // Values come in column order, matching the @p indexes that InsertSql and Update
            // assign.
            return cols.Select(f => f.GetValue(t)).ToArray();
        }

        private static string InsertSql(Type type, FieldInfo[] cols)
        {
            return string.Format("INSERT INTO {0} ({1}) VALUES ({2})", type.Name, string.Join(",", cols.Select(Quote)),
                string.Join(",", cols.Select((f, i) => "@p" + i)));
        }

        private void Insert(object t, Type type)
        {
            FieldInfo[] cols = Columns(type);
            Execute(InsertSql(type, cols), Values(t, cols));
        }

        private void Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = Command(sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            // Null outside BulkInsert, so those commands run in autocommit.
            command.Transaction = transaction;
            for (int i = 0; i < values.Length; i++)
            {
                // Null is sent as DBNull.Value so a null field is stored as SQL NULL.
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }
    }
}
