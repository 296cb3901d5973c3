/*
 * Answers an update query for journal name abbreviations: the Version parameter, parsed as a date,
 * goes to JournalName.GetJournalNameByTimestamp, and the returned records are XML-serialized,
 * UTF-8 encoded and gzip-compressed into the response body. A missing, unparseable or default
 * date, or an empty result, yields an empty response.
 */
using System;
using System.Text;
using System.Web;
using Ixririo.NoteFirst.Tool;
using Ixririo.NoteFirst.Server.Business;
using Ixririo.NoteFirst.Model;
using System.Collections.Generic;

namespace Update
{
    public class GetJournalNameAbbreviations : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string strVersion = context.Request.Params["Version"];
            if (string.IsNullOrEmpty(strVersion))
            {
                return;
            }

            DateTime timestamp = new DateTime();
            if (DateTime.TryParse(strVersion, out timestamp))
            {
                // Refuses a Version that parses to DateTime.MinValue, such as 0001-01-01, the same
                // as a failed parse.
                if (timestamp != new DateTime())
                {
                    byte[] contents = GetNewJournalNameAbbreviations(timestamp);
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

        /// <summary>
        /// Returns null rather than an empty archive when there are no records or serialization
        /// yields no text; the caller treats null as nothing to send.
        /// </summary>
        private byte[] GetNewJournalNameAbbreviations(DateTime timestamp)
        {
            List<JournalNameAbbreviations> abbreviations = JournalName.GetJournalNameByTimestamp(timestamp);
            if (abbreviations.Count > 0)
            {
                string xml = Serializable.XmlSerializable(abbreviations.ToArray());
                if (!string.IsNullOrEmpty(xml))
                {
                    return DataCompress.GzipCompress(Encoding.UTF8.GetBytes(xml));
                }
            }

            return null;
        }
    }
}
