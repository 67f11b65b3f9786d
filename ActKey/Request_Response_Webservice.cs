using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

namespace ActKey
{
    public class Request_Response_Webservice
    {
        /// <summary>
        /// The activation service's address: appSettings CATAPPUrl of the program's config.
        /// </summary>
        public string CATAPPUrl()
        {
            return ConfigurationManager.AppSettings["CATAPPUrl"];
        }

        /// <summary>
        /// POSTs json to url and returns the reply's body.
        /// </summary>
        public string CallWebService(string json, string url)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(url, json);
            }
        }

        /// <summary>
        /// Tells the product's main program the outcome ("+1+" or "+0+" and the product id) by
        /// starting it, at CACINF.CPATH of opid, with arg; nothing where that file does not exist.
        /// </summary>
        public void Launch64bitAppKey(string arg, string opid)
        {
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            string szPath = objsql.ExecuteScalar("SELECT CPATH FROM CACINF WHERE COPID = @0", opid);
            if (File.Exists(szPath))
                Process.Start(szPath, arg);
        }
    }
}
