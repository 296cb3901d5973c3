/*
 * Sends online database resolver records changed since the Version date as gzip-compressed UTF-8
 * XML. ProcessRequest validates the date and writes the bytes; GetNewResolveOnlineDatabases loads
 * the records through the business-layer IEResolveOnlineDatabase, Base64-encodes each Content,
 * then serializes and compresses. A missing, unparseable or default date, or no records, produces
 * an empty response.
 */
using System;
using System.Text;
using System.Web;
using System.Collections.Generic;
using System.Data.SqlClient;
using Ixririo.NoteFirst.Tool;

namespace Update
{
    public class GetOnlineDatabase : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            string Version = context.Request.Params["Version"];
            if (string.IsNullOrEmpty(Version))
            {
                return;
            }

            DateTime timestamp = new DateTime();
            if (DateTime.TryParse(Version, out timestamp))
            {
                // A Version parsing to DateTime.MinValue is refused like a failed parse.
                if (timestamp != new DateTime())
                {
                    byte[] contents = GetNewResolveOnlineDatabases(timestamp);
                    if (contents == null)
                    {
                        return;
                    }
                    context.Response.OutputStream.Write(contents, 0, contents.Length);
                }
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

        private byte[] GetNewResolveOnlineDatabases(DateTime timestamp)
        {
            // Two IEResolveOnlineDatabase types are in play, the model type held in the list and
            // the business type whose static method loads it, hence the full namespaces.
            List<Ixririo.NoteFirst.Server.Model.IEResolveOnlineDatabase> resolvers = Ixririo.NoteFirst.Server.Business.IEResolveOnlineDatabase.GetIEResolveOnlineDatabaseByTimestamp(timestamp);
            if (resolvers.Count > 0)
            {
                for (var i = 0; i < resolvers.Count; i++)
                {
                    // Replaces Content in place on each record, so a null or empty Content is
                    // serialized as an empty string.
                    resolvers[i].Content = ConvertToBase64(resolvers[i].Content);
                }
                string xml = Serializable.XmlSerializable(resolvers.ToArray());
                if (!string.IsNullOrEmpty(xml))
                {
                    return DataCompress.GzipCompress(Encoding.UTF8.GetBytes(xml));
                }
            }

            return null;

        }

        private string ConvertToBase64(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(input));
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
