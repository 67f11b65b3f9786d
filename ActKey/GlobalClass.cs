using System.Net;

namespace ActKey
{
    public static class GlobalClass
    {
        /// <summary>
        /// Sets the CACINF row of opid back to "no activation"; COPID, CWNAME and CPATH stay.
        /// </summary>
        public static void CACINFDbReset(string opid)
        {
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            objsql.ExecuteScalar("UPDATE CACINF SET CSK2 = '', CNOD = '0', CVSK = '0', CTAST = '0', [CAST] = '0' WHERE COPID = @0", opid);
        }

        /// <summary>
        /// True where the activation service answers at all, whatever its HTTP status; false where
        /// it cannot be reached.
        /// </summary>
        public static bool CheckConnection()
        {
            try
            {
                WebRequest request = WebRequest.Create(new Request_Response_Webservice().CATAPPUrl());
                request.Timeout = 5000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException ex)
            {
                return ex.Response != null;
            }
        }
    }
}
