/*
 * Picks the refresh package a client on a given Version of a Product should download.
 * GetNewVersion reads the product's Edition rows newest first, then walks them until it meets the
 * client's own version, querying RefreshPackage for a direct old-to-new package for each edition
 * the client's system supports; the first hit's Path is returned. ProcessRequest writes that
 * result to the response.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using Ixririo.NoteFirst.Server.Model;
using System.Data.SqlClient;
using System.Configuration;

namespace Update
{
    public class GetVersion : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            string Version = context.Request.Params["Version"];
            string product = context.Request.Params["Product"];
            string sysVersion = context.Request.Params["sysVersion"];
            if (!string.IsNullOrEmpty(Version))
            {
                // Product is required as well as Version; without either nothing is written.
                if (string.IsNullOrEmpty(product)) return;
                    
                string info = GetNewVersion(Version, product, sysVersion);
                if (!string.IsNullOrEmpty(info))
                {

                    // Clients that send no sysVersion get the bare path through Response.Write;
                    // others get path plus function written as UTF-8 bytes to the output stream.
                    if (string.IsNullOrEmpty(sysVersion))
                    {
                        context.Response.Write(info);
                    }
                    else
                    {
                        byte[] infoBytes = Encoding.UTF8.GetBytes(info);
                        context.Response.OutputStream.Write(infoBytes, 0, infoBytes.Length);
                    }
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

        public string GetNewVersion(string version, string product, string sysversion)
        {
            string connString = ConfigurationManager.ConnectionStrings["NF_File"].ConnectionString;
            string path = string.Empty;
            using (SqlConnection conn = new SqlConnection(connString))
            {
                conn.Open();
                SqlCommand command = conn.CreateCommand();
                // Ordering by DataCreated descending makes the later loop try the newest editions
                // first, so the newest reachable edition wins.
                command.CommandText = "select * from [Edition] where Product=@Product order by DataCreated desc ";
                command.Parameters.Add(new SqlParameter("@Product", product));
                List<Edition> editions = new List<Edition>();

                // All editions are read into a list and this reader closed before the loop, which
                // issues further commands on the same connection.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    Edition edition;
                    while (reader.Read())
                    {
                        edition = new Edition();
                        edition.Function = reader["Function"].ToString();
                        edition.Name = reader["Name"].ToString();
                        if (reader["SysVersion"] == null)
                        {
                            edition.SysVersion = string.Empty;
                        }
                        else
                        {
                            edition.SysVersion = reader["SysVersion"].ToString();
                        }

                        editions.Add(edition);
                    }
                }

                // An edition is considered when it lists no SysVersion, the client sent none, or
                // its SysVersion contains the client's value; e.g. edition SysVersion "6.1,10.0"
                // accepts client "10.0".
                foreach (Edition edition in editions)
                {
                    /*首先根据sysVersion来判断当前操作系统是否支持此版本*/
                    if (string.IsNullOrEmpty(edition.SysVersion) || string.IsNullOrEmpty(sysversion) || edition.SysVersion.Contains(sysversion))
                    {
                        // Reaching the client's own version stops the search, since later editions
                        // in the list were created earlier; if no newer edition had a package, the
                        // result stays empty.
                        if (version.Equals(edition.Name)) break;
                        command = conn.CreateCommand();
                        command.CommandText = "select * from [RefreshPackage] where OldName=@old and NewName=@new and Product=@product";
                        command.Parameters.Add(new SqlParameter("@old", version));
                        command.Parameters.Add(new SqlParameter("@new", edition.Name));
                        command.Parameters.Add(new SqlParameter("@Product", product));
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Path alone goes to clients without sysVersion; otherwise two
                                // 0xE666 characters separate the path from the edition's Function
                                // text.
                                if (string.IsNullOrEmpty(sysversion))
                                {
                                    /*老版本*/
                                    path = reader["Path"].ToString();
                                }
                                else
                                {
                                    /*新版本*/
                                    path = reader["Path"].ToString() + (char)0xE666 + (char)0xE666 + edition.Function;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            return path;
        }
    }
}
