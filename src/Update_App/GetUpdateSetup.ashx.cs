/*
 * Looks up the setup function text for an update package identified by its MD5 and SHA1 hashes,
 * via the GetUpdateSetup stored procedure on the NF_File connection, and writes it as plain text.
 */
using System.Web;
using System.Data.SqlClient;
using System.Configuration;

namespace Update
{
    public class GetUpdateSetup : IHttpHandler
    {

        public void ProcessRequest(HttpContext context)
        {
            string setupFunction = string.Empty;
            string md5 = context.Request.Params["MD5"];
            string sha1 = context.Request.Params["SHA1"];
            // Both hashes are required; if either is missing, or no row matches, the response is
            // an empty string rather than an error.
            if (!string.IsNullOrEmpty(md5) && !string.IsNullOrEmpty(sha1))
            {
                string connString = ConfigurationManager.ConnectionStrings["NF_File"].ConnectionString;
                using (SqlConnection conn = new SqlConnection(connString))
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand("GetUpdateSetup", conn);
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@md5", md5));
                    command.Parameters.Add(new SqlParameter("@sha1", sha1));
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // Only the first row returned by the procedure is read; any further
                        // matches are ignored.
                        if (reader.Read())
                        {
                            setupFunction = reader["SetupFuncion"].ToString();
                        }
                    }
                }
            }
            context.Response.Write(setupFunction);
        }

        public bool IsReusable
        {
            get
            {
                return true;
            }
        }
    }
}
