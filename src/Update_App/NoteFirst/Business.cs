/*
 * Reads rows from the SQL Server database named by the NF_File connection string and turns them
 * into model objects. Each lookup class builds one SELECT and passes it to DbHelper.Query, which
 * opens a connection, runs the command and copies each column into the model property with the
 * same name. Three lookups return only rows whose Timestamp is later than the given time, so
 * callers receive entries changed since then. RssInfoBLL instead takes its filter as text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using Ixririo.NoteFirst.Model;
using Ixririo.NoteFirst.Server.Model;

namespace Ixririo.NoteFirst.Server.Business
{
    internal static class DbHelper
    {
        /*执行查询, 按列名填充模型*/
        public static List<T> Query<T>(string sql, params SqlParameter[] parameters) where T : new()
        {
            // The connection string is read on every call, and each query opens and disposes its
            // own connection.
            string connString = ConfigurationManager.ConnectionStrings["NF_File"].ConnectionString;
            List<T> list = new List<T>();
            using (SqlConnection conn = new SqlConnection(connString))
            {
                conn.Open();
                SqlCommand command = new SqlCommand(sql, conn);
                command.Parameters.AddRange(parameters);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T model = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            // Column names are matched to property names exactly. Columns with no
                            // matching property are skipped, and NULL columns leave the property
                            // at its default.
                            PropertyInfo property = typeof(T).GetProperty(reader.GetName(i));
                            if (property != null && !reader.IsDBNull(i))
                            {
                                // ChangeType converts the column value to the property type, so a
                                // datetime column becomes a DateTime. An incompatible value
                                // throws.
                                property.SetValue(model, Convert.ChangeType(reader.GetValue(i), property.PropertyType), null);
                            }
                        }
                        list.Add(model);
                    }
                }
            }
            return list;
        }
    }

    public class JournalName
    {
        public static List<JournalNameAbbreviations> GetJournalNameByTimestamp(DateTime timestamp)
        {
            // The comparison is strict, so rows stamped exactly at the given timestamp are left
            // out.
            return DbHelper.Query<JournalNameAbbreviations>("select * from [JournalNameAbbreviations] where [Timestamp]>@timestamp", new SqlParameter("@timestamp", timestamp));
        }
    }

    public class NoteTemplateBLL
    {
        public static List<NoteTemplate> GetNewNoteTemplates(DateTime timestamp)
        {
            return DbHelper.Query<NoteTemplate>("select * from [NoteTemplate] where [Timestamp]>@timestamp", new SqlParameter("@timestamp", timestamp));
        }
    }

    public class IEResolveOnlineDatabase
    {
        public static List<Model.IEResolveOnlineDatabase> GetIEResolveOnlineDatabaseByTimestamp(DateTime timestamp)
        {
            return DbHelper.Query<Model.IEResolveOnlineDatabase>("select * from [IEResolveOnlineDatabase] where [Timestamp]>@timestamp", new SqlParameter("@timestamp", timestamp));
        }
    }

    public class RssInfoBLL
    {
        public List<RssInfo> GetModelList(string strWhere)
        {
            return DbHelper.Query<RssInfo>("select * from [RssInfo] where " + strWhere);
        }
    }
}
