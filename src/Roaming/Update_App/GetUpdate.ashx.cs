using System;
using System.Web;
using System.IO;

namespace WebService
{
    public class GetUpdate : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            if (File.Exists(context.Request.Params["Uri"]))
            {
                context.Response.WriteFile(context.Request.Params["Uri"]);
            }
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
