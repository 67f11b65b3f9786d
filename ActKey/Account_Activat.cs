/*
 * Builds the link opened after activation, and re-checks a product's stored key with the
 * activation service. The key is read from CACINF, or from SWS where that is empty, and sent as
 * DYZO JSON. A positive NOD with a non-zero VSK is stored back; any other reply resets the row.
 * Either way the product's main program is then started with "+1+" or "+0+" and opid.
 */
using System;
using Newtonsoft.Json;

namespace ActKey
{
    public class Account_Activat
    {
        /// <summary>
        /// The thank-you page opened after a successful activation.
        /// </summary>
        public string sendSuccessLink(string opid, string sk2)
        {
            // Both values are escaped so that an &, = or space cannot split the query; for example
            // "10&1" and "A&B=C D" become "10%261" and "A%26B%3DC%20D".
            return "https://www.nordenex.com/thankyou?opid=" + Uri.EscapeDataString(opid) + "&key=" + Uri.EscapeDataString(sk2);
        }

        /// <summary>
        /// Re-checks the stored licence with the service, records the answer and tells the main
        /// program, as an activation from the licence page does.
        /// </summary>
        public void PTSUpdateDb(string opid, string pid, string cmd)
        {
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            string szSK2 = objsql.ExecuteScalar("SELECT CSK2 FROM CACINF WHERE COPID = @0", opid);
            if (szSK2 == "")
                szSK2 = objsql.ExecuteScalar("SELECT CSK2 FROM SWS WHERE COPID = @0", opid);
            DYZO data = new DYZO()
            {
                EML = "0",
                PID = pid,
                SK2 = szSK2
            };
            Request_Response_Webservice req_res = new Request_Response_Webservice();
            string szres = req_res.CallWebService(JsonConvert.SerializeObject(new GetDetailsJson_CATAPPINFO<DYZO>(data)), req_res.CATAPPUrl());
            DYZO reply = JsonConvert.DeserializeObject<JsonStructures>(szres).DYZO;
            // The empty and "0" checks come first, so Convert.ToInt32 is never reached with "".
            // NOD "365" with VSK "1" keeps the licence; NOD "0" resets it.
            if (reply.NOD != "" && reply.NOD != "0" && reply.VSK != "" && reply.VSK != "0" && Convert.ToInt32(reply.NOD) > 0)
            {
                objsql.ExecuteScalar("UPDATE CACINF SET CNOD = @0, CVSK = @1 WHERE COPID = @2", reply.NOD, reply.VSK, opid);
                req_res.Launch64bitAppKey("+1+" + opid, opid);
            }
            else
            {
                GlobalClass.CACINFDbReset(opid);
                req_res.Launch64bitAppKey("+0+" + opid, opid);
            }
        }
    }
}
