/*
 * Maps objects to MySQL rows by reflection. The class name is the table, each public property is a
 * column, and the [Key] property is the row identity. Insert and Update name their parameters @p0,
 * @p1 and so on by each property's position in GetProperties, and Parameters binds values in that
 * same order, so the SQL text and the values line up. Reads turn the first result row into a new
 * instance through ToEntity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Reflection;
using BRARORIA.DBModule;
using MySqlConnector;

namespace BRARORIA.DAL.DBExtend
{
    //实体的数据访问：表名为类名，列名为属性名，主键为标记[Key]的属性
    public class BaseDal
    {
        private DbSql dbSql = new DbSql();

        //按条件取第一行，无结果时返回null
        public object GetEntityByCondition(Type type, string condition)
        {
            // The condition is appended as SQL text after where. Only the first of possibly many
            // rows is mapped.
            DataTable dt = dbSql.Query("select * from `" + type.Name + "` where " + condition);
            return dt.Rows.Count == 0 ? null : ToEntity(type, dt.Rows[0]);
        }

        public object GetEntityById(Type type, string id)
        {
            PropertyInfo key = KeyOf(type);
            DataTable dt = dbSql.Query("select * from `" + type.Name + "` where `" + key.Name + "`=@id",
                new MySqlParameter("@id", id));
            return dt.Rows.Count == 0 ? null : ToEntity(type, dt.Rows[0]);
        }

        public int Insert(object entity)
        {
            PropertyInfo[] properties = entity.GetType().GetProperties();
            List<string> columns = new List<string>();
            List<string> names = new List<string>();
            for (int i = 0; i < properties.Length; i++)
            {
                columns.Add("`" + properties[i].Name + "`");
                names.Add("@p" + i);
            }
            string sql = "insert into `" + entity.GetType().Name + "` (" + string.Join(",", columns) +
                ") values (" + string.Join(",", names) + ")";
            // For hrEmployee this gives, for example, insert into `hrEmployee`
            // (`ID`,`EmployeeCode`) values (@p0,@p1), in the order GetProperties returns the
            // properties; a null property goes in as DBNull.
            return dbSql.ExecuteSql(sql, Parameters(entity, properties));
        }

        public int Update(object entity)
        {
            PropertyInfo[] properties = entity.GetType().GetProperties();
            PropertyInfo key = KeyOf(entity.GetType());
            List<string> sets = new List<string>();
            for (int i = 0; i < properties.Length; i++)
            {
                // The key is left out of the set list, but Parameters still binds every property,
                // so the where clause reuses the key's own index; with the key at index 0 it reads
                // where `ID`=@p0.
                if (properties[i] != key)
                    sets.Add("`" + properties[i].Name + "`=@p" + i);
            }
            string sql = "update `" + entity.GetType().Name + "` set " + string.Join(",", sets) +
                " where `" + key.Name + "`=@p" + Array.IndexOf(properties, key);
            return dbSql.ExecuteSql(sql, Parameters(entity, properties));
        }

        private static PropertyInfo KeyOf(Type type)
        {
            foreach (PropertyInfo property in type.GetProperties())
            {
                // Returns the first property marked [Key]; a type with none makes GetEntityById
                // and Update throw InvalidOperationException.
                if (property.GetCustomAttribute<KeyAttribute>() != null)
                    return property;
            }
            throw new InvalidOperationException(type.Name + " has no [Key] property");
        }

        private static MySqlParameter[] Parameters(object entity, PropertyInfo[] properties)
        {
            MySqlParameter[] parameters = new MySqlParameter[properties.Length];
            for (int i = 0; i < properties.Length; i++)
                parameters[i] = new MySqlParameter("@p" + i, properties[i].GetValue(entity) ?? DBNull.Value);
            return parameters;
        }

        private static object ToEntity(Type type, DataRow row)
        {
            object entity = Activator.CreateInstance(type);
            foreach (PropertyInfo property in type.GetProperties())
            {
                // A property with no matching column, or whose column is NULL, keeps the value the
                // parameterless constructor gave it.
                if (!row.Table.Columns.Contains(property.Name) || row[property.Name] == DBNull.Value)
                    continue;
                object value = row[property.Name];
                // A nullable property converts to its underlying type, so a DateTime cell fills a
                // DateTime? property. A value already of the target type is assigned as is; any
                // other value goes through Convert.ChangeType.
                Type target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(entity, target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target));
            }
            return entity;
        }
    }
}
