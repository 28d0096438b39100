/*
 * Converts between DataRow or DataTable and objects by reflection. A column and a public property
 * match when they have the same name. ToEntity and ToList fill new objects from rows. The
 * ToDataTable variants and ToDataTableWithTitle build a table from a list. Column types unwrap
 * Nullable, so an int? property gives an Int32 column. Some builders take their properties from
 * the declared T. Others take them from the runtime type of the first item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;

namespace CommonUtility
{
    /// <summary>
    /// 将DataTable转换为实体类对象
    /// </summary>
    public static class DataTableTransform
    {
        /// <summary>
        /// 作用：将DataRow转化为实体类
        ///     
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row">DataRow行对象</param>
        /// <returns></returns>
        public static T ToEntity<T>(this DataRow row) where T : class, new()
        {
            // T is a class, so a null row returns null.
            if (row == null) return default(T);
            T target = new T();
            PropertyInfo[] targetProperties = target.GetType().GetProperties();
            foreach (DataColumn column in row.Table.Columns)
            {
                // Name matching is case-sensitive, so a column "id" does not fill a property "Id".
                IEnumerable<PropertyInfo> columnProperties = targetProperties.Where(item => item.Name == column.ColumnName);
                if (columnProperties.Count() > 0)
                {
                    PropertyInfo property = columnProperties.FirstOrDefault();
                    if (property != null && property.CanWrite)//如果实体类属性包含datatable数据，并且可以写入
                    {
                        // DBNull becomes null; other values are passed as stored, so the column
                        // type must fit the property type or the reflection call throws.
                        object value = row[column.ColumnName] != DBNull.Value && row[column.ColumnName] != null ? row[column.ColumnName] : null;
                        property.ReflectedType.InvokeMember(property.Name, BindingFlags.SetProperty, null, target, new object[] { value });
                    }
                }
            }
            return target;
        }


        /// <summary>
        /// 作用：将List转化为DataTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(this IEnumerable<T> list)
        {
            // Keeps the properties in one list so each row's values follow the same order as the
            // columns.
            List<PropertyInfo> pList = new List<PropertyInfo>();
            Type type = typeof(T);
            DataTable dt = new DataTable();
            // Columns come from the declared type T, not the runtime type of each item, so
            // properties only on derived types are dropped.
            // DataTable takes no Nullable column type, so a nullable property gets a column of its
            // underlying type.
            Array.ForEach<PropertyInfo>(type.GetProperties(), p => { pList.Add(p); dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType); });
            // An empty list still gives a table with all columns and no rows.
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();
                // A null property value is stored as DBNull.
                pList.ForEach(p => row[p.Name] = p.GetValue(item, null) ?? DBNull.Value);
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 作用：将DataTable转化为List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this DataTable dt) where T : class, new()
        {
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            //获取反射得到所有的属性类型
            Array.ForEach<PropertyInfo>(typeof(T).GetProperties(), p => { if (dt.Columns.IndexOf(p.Name) != -1) prlist.Add(p); });
            List<T> result = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T t = new T();
                // DBNull cells are skipped, leaving the value new T() gave the property.
                prlist.ForEach(p => { if (row[p.Name] != DBNull.Value) p.SetValue(t, row[p.Name], null); });
                result.Add(t);
            }
            return result;
        }

        /// <summary>
        /// IList转换成DataTable类
        /// </summary>
        /// <param name="list">IList</param>
        /// <returns></returns>
        public static DataTable ToDataTableTow(System.Collections.IList list)
        {
            DataTable result = new DataTable();
            // An empty list returns a table with no columns at all, since columns come from the
            // first item.
            if (list.Count > 0)
            {
                // Every later item is read with the first item's PropertyInfo objects, so each
                // item's type must have those properties.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                }
                for (int i = 0; i < list.Count; i++)
                {
                    System.Collections.ArrayList tempList = new System.Collections.ArrayList();
                    foreach (PropertyInfo pi in propertys)
                    {
                        tempList.Add(pi.GetValue(list[i], null));
                    }
                    // Passing true accepts the row at once, so rows come out Unchanged; the array
                    // order matches the column order.
                    result.LoadDataRow(tempList.ToArray(), true);
                }
            }
            return result;
        }

        /// <summary>
        /// 转换为DataTable
        /// </summary>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(IList<T> list)
        {
            // A null literal binds as the params array itself, which the overload below treats as
            // selecting every property.
            return ToDataTable<T>(list, null);
        }
        /// <summary>
        /// 转换为DataTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">数据</param>
        /// <param name="propertyName">需要返回的列的列名</param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(IList<T> list, params string[] propertyName)
        {
            // A null or empty name list selects every property.
            List<string> propertyNameList = new List<string>();
            if (propertyName != null)
                propertyNameList.AddRange(propertyName);

            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                // Columns follow property order, not the order of propertyName; e.g. names
                // {"B","A"} on a type declaring A then B give columns A, B.
                var props = list[0].GetType().GetProperties();

                foreach (PropertyInfo pi in props)
                {
                    if (propertyNameList.Count == 0)
                    {
                        result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }
                    else
                    {
                        // Names that match no property are ignored.
                        if (propertyNameList.Contains(pi.Name))
                            result.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }

                }
                for (int i = 0; i < list.Count; i++)
                {
                    System.Collections.ArrayList tempList = new System.Collections.ArrayList();
                    // Values are filtered by the same test as the columns, so each array lines up
                    // with them.
                    foreach (PropertyInfo pi in props)
                    {
                        if (propertyNameList.Count == 0)
                        {
                            tempList.Add(pi.GetValue(list[i], null));
                        }
                        else
                        {
                            if (propertyNameList.Contains(pi.Name))
                            {
                                tempList.Add(pi.GetValue(list[i], null));
                            }
                        }
                    }
                    result.LoadDataRow(tempList.ToArray(), true);
                }
            }
  
            return result;
        }


        /// <summary>
        /// DataTable转换，转换后列名为给定的标题
        /// </summary>
        /// <param name="list"></param>
        /// <param name="propertyNameShowName">propertyName属性名，ShowName列显示名称</param>
        /// <returns></returns>
        public static DataTable ToDataTableWithTitle<T>(IList<T> list, Dictionary<string, string> propertyNameShowName)
        {
            DataTable result = new DataTable();
            if (list.Count > 0)
            {
                var props = list[0].GetType().GetProperties();
                // Columns follow the key order of the dictionary and take its values as names. For
                // example, {"Name":"Full name"} gives a column "Full name" holding each item's
                // Name.
                var propNames = propertyNameShowName.Keys.ToList();
                foreach (var prop in propNames)
                {
                    // Keys with no matching property are skipped here and in the value loop,
                    // keeping both aligned; display names must be unique, since DataTable rejects
                    // duplicate column names.
                    if (props.Any(o => o.Name == prop))
                    {
                        var pi = props.First(o => o.Name == prop);
                        result.Columns.Add(propertyNameShowName[pi.Name], Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
                    }
                }
                for (int i = 0; i < list.Count; i++)
                {
                    System.Collections.ArrayList tempList = new System.Collections.ArrayList();
                    foreach (var prop in propNames)
                    {
                        if (props.Any(o => o.Name == prop))
                        {
                            tempList.Add(props.First(o => o.Name == prop).GetValue(list[i], null));
                        }
                    }
                    result.LoadDataRow(tempList.ToArray(), true);
                }
            }
            return result;
        }
    }
}
