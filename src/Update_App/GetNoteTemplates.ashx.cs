/*
 * Returns note templates changed since the Timestamp request parameter as gzip-compressed UTF-8
 * XML. ProcessRequest validates the date, and GetResponseContent fetches templates from
 * NoteTemplateBLL, Base64-encodes each NContent through ConvertToBase64, serializes the list and
 * compresses it. Invalid or default dates and empty results leave the response empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Ixririo.NoteFirst.Server.Model;
using Ixririo.NoteFirst.Server.Business;
using Ixririo.NoteFirst.Tool;
using System.Data;
namespace Update
{
    public class GetNoteTemplates : IHttpHandler
    {
        public bool IsReusable
        {
            get
            {
                // Returns true, so ASP.NET may reuse one instance across requests; the handler has
                // no fields, so no request state carries over.
                return true;
            }
        }

        public void ProcessRequest(HttpContext context)
        {
            string Timestamp = context.Request.Params["Timestamp"];
            if (!string.IsNullOrEmpty(Timestamp))
            {
                DateTime ts = new DateTime();
                if (DateTime.TryParse(Timestamp, out ts))
                {
                    if (ts != new DateTime())
                    {
                        byte[] contents = this.GetResponseContent(ts);
                        if (contents != null)
                        {
                            context.Response.OutputStream.Write(contents, 0, contents.Length);
                        }
                    }
                }
            }

        }

        public byte[] GetResponseContent(DateTime timestamp)
        {
            byte[] zipData = null;
            List<NoteTemplate> noteTemplates = NoteTemplateBLL.GetNewNoteTemplates(timestamp);
            if (noteTemplates.Count > 0)
            {
                foreach (NoteTemplate note in noteTemplates)
                {
                    // Overwrites NContent on the returned objects themselves before serialization,
                    // so the XML carries the template text Base64-encoded, e.g. "ab" becomes
                    // "YWI=".
                    note.NContent = ConvertToBase64(note.NContent);//处理模板格式用的
                }
                string xml = Serializable.XmlSerializable(noteTemplates.ToArray());
                if (!string.IsNullOrEmpty(xml))
                {
                    zipData = DataCompress.GzipCompress(Encoding.UTF8.GetBytes(xml));//进行了压缩的数据
                }
            }

            return zipData;
        }

        //base64编码
        private string ConvertToBase64(string input)
        {
            // Null and empty content both map to an empty string, so Convert never receives null.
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
