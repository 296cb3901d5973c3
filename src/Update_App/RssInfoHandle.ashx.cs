/*
 * Searches approved RSS entries whose RssName contains the rssName query value and returns them as
 * one text line, fields joined by ~ and each entry ended by $. An empty query or no match gives an
 * empty response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using Ixririo.NoteFirst.Server.Business;
using Ixririo.NoteFirst.Server.Model;


namespace Update
{
    public class RssInfoHandle : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string rssName = context.Request["rssName"];
            if (!string.IsNullOrEmpty(rssName))
            {
                RssInfoBLL bll = new RssInfoBLL();
                // Single quotes are doubled because the value is built into the filter text passed
                // to GetModelList; ApprovalStatus=2 limits results to that status.
                List<RssInfo> list = bll.GetModelList(" ApprovalStatus=2"+" and RssName like '%" + rssName.Replace("'", "''") + "%'");
                if (list.Count > 0)
                {
                    StringBuilder strBuilder = new StringBuilder();
                    foreach (RssInfo rssInfo in list)
                    {
                        // For two entries the output reads like
                        // A~urlA~infoA~introA$B~urlB~infoB~introB$.
                        strBuilder.Append(rssInfo.RssName + "~");
                        strBuilder.Append(rssInfo.RssUrl + "~");
                        strBuilder.Append(rssInfo.InformatioName + "~");
                        strBuilder.Append(rssInfo.RssIntroduction);
                        strBuilder.Append("$");
                    }

                    if (!string.IsNullOrEmpty(strBuilder.ToString()))
                    {
                        string result = strBuilder.ToString().TrimEnd('&');
                        context.Response.Write(result);
                        // Response.End stops the request here, so the empty write below runs only
                        // when nothing matched.
                        context.Response.End();
                    }
                }
            }

            context.Response.Write("");
            context.Response.End();
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
