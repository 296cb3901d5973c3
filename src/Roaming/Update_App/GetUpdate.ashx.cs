/*
 * Returns the raw bytes of a file under App_Data named by the Uri request parameter, or an empty
 * response.
 */
using System;
using System.Web;
using System.IO;

namespace WebService
{
    public class GetUpdate : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string folder = context.Server.MapPath("~/App_Data") + Path.DirectorySeparatorChar;
            // GetFullPath resolves any .. segments before the StartsWith test, so names resolving
            // outside the folder get no output; a missing Uri maps to the folder itself, which
            // File.Exists rejects.
            string uri = Path.GetFullPath(Path.Combine(folder, context.Request.Params["Uri"] ?? string.Empty));
            if (uri.StartsWith(folder) && File.Exists(uri))
            {
                context.Response.WriteFile(uri);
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
