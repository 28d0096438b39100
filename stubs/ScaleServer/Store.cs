// Stand-in for the back-end server's store (ScaleServer, see README): SQLite through Mono.Data.Sqlite, one table per
// Entity type named after it, the type's scalar properties as columns. Client WHERE fragments run as given; every value
// the stand-in itself writes into SQL is a parameter (@p0, @p1, ...).
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ScaleServer
{
    public class Store : IDisposable
    {
        private readonly SqliteConnection conn;

        public Store(string file)
        {
            conn = new SqliteConnection("Data Source=" + file);
            conn.Open();
        }

        /// <summary>
        /// Properties stored as columns: public read/write ones of simple types (lists such as ChangeList are not).
        /// </summary>
        public static PropertyInfo[] Columns(Type t)
        {
            return t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime)))
                .ToArray();
        }

        public void CreateTable(Type t, string extraColumns = null)
        {
            var cols = Columns(t).Select(p => "\"" + p.Name + "\" " +
                (p.PropertyType == typeof(float) || p.PropertyType == typeof(double) ? "REAL" : p.PropertyType.IsPrimitive ? "INTEGER" : "TEXT"));
            if (extraColumns != null) cols = cols.Concat(new[] { extraColumns });
            Exec("CREATE TABLE IF NOT EXISTS \"" + t.Name + "\" (" + string.Join(", ", cols) + ")");
        }

        public int Exec(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteScalar();
        }

        /// <summary>
        /// SELECT * FROM &lt;T&gt; t [WHERE where] tail; where is the client's fragment, empty for all rows.
        /// </summary>
        public List<T> Select<T>(string where, string tail = "", params object[] args) where T : new()
        {
            return Read<T>("SELECT * FROM \"" + typeof(T).Name + "\" t" + (string.IsNullOrWhiteSpace(where) ? "" : " WHERE " + where) + tail, args);
        }

        public T Find<T>(string column, object value) where T : new()
        {
            return Select<T>("t.\"" + column + "\"=@p0", "", value).FirstOrDefault();
        }

        /// <summary>
        /// Rows of any query, each column set on the property of the same name (columns without one are skipped).
        /// </summary>
        public List<T> Read<T>(string sql, params object[] args) where T : new()
        {
            var list = new List<T>();
            using (var cmd = Command(sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var item = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        var p = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        object v = reader.GetValue(i);
                        if (p == null || !p.CanWrite || v is DBNull) continue;
                        p.SetValue(item, p.PropertyType == typeof(bool) ? Convert.ToInt64(v) != 0
                            : p.PropertyType == typeof(DateTime) ? DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)
                            : Convert.ChangeType(v, p.PropertyType, CultureInfo.InvariantCulture));
                    }
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Inserts item into table T; an empty RID gets a new one.
        /// </summary>
        public T Insert<T>(T item)
        {
            var rid = typeof(T).GetProperty("RID");
            if (rid != null && string.IsNullOrEmpty((string)rid.GetValue(item)))
                rid.SetValue(item, Guid.NewGuid().ToString("N"));
            var cols = Columns(typeof(T));
            Exec("INSERT INTO \"" + typeof(T).Name + "\" (" + string.Join(", ", cols.Select(p => "\"" + p.Name + "\"")) + ") VALUES (" +
                string.Join(", ", cols.Select((p, i) => "@p" + i)) + ")", cols.Select(p => p.GetValue(item)).ToArray());
            return item;
        }

        /// <summary>
        /// Writes the changed columns of item (all but the key when changeList is null) to the row of table T whose
        /// key column equals item's; a name that is no column of T is refused. Returns the rows changed.
        /// </summary>
        public int Update<T>(T item, List<string> changeList, string key = "RID")
        {
            var cols = Columns(typeof(T));
            var names = changeList ?? cols.Select(p => p.Name).Where(n => n != key).ToList();
            var bad = names.FirstOrDefault(n => n == key || !cols.Any(p => p.Name == n));
            if (bad != null) throw new InvalidOperationException("Field can't be changed: " + bad);
            if (names.Count == 0) throw new InvalidOperationException("Nothing to change");
            var args = names.Select(n => typeof(T).GetProperty(n).GetValue(item)).ToList();
            args.Add(typeof(T).GetProperty(key).GetValue(item));
            return Exec("UPDATE \"" + typeof(T).Name + "\" SET " + string.Join(", ", names.Select((n, i) => "\"" + n + "\"=@p" + i)) +
                " WHERE \"" + key + "\"=@p" + names.Count, args.ToArray());
        }

        public int Delete<T>(string column, object value)
        {
            return Exec("DELETE FROM \"" + typeof(T).Name + "\" WHERE \"" + column + "\"=@p0", value);
        }

        private SqliteCommand Command(string sql, object[] args)
        {
            var cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                object v = args[i];
                // bool as 0/1, DateTime as sortable text, float through decimal so 12.3f is stored as 12.3
                cmd.Parameters.AddWithValue("@p" + i, v == null ? DBNull.Value : v is bool ? ((bool)v ? 1 : 0)
                    : v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                    : v is float ? (double)(decimal)(float)v : v);
            }
            return cmd;
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }
}
