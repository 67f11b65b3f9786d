/*
 * Reads every CACINF row into a list that pairs a product id with its window name. SendMessagemio
 * searches this list to find the pipe to write to.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ActKey
{
    public class _OPID_CName_WName_Data
    {
        public string _OPID;
        public string Window_Name;
    }

    /// <summary>
    /// The products in the local store, one entry per CACINF row.
    /// </summary>
    public class CNameandWNameofapp
    {
        public List<_OPID_CName_WName_Data> GetDetails()
        {
            List<_OPID_CName_WName_Data> list = new List<_OPID_CName_WName_Data>();
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            foreach (DataRow row in objsql.GetDataTable("SELECT COPID, CWNAME FROM CACINF").Rows)
            {
                // Convert.ToString turns a NULL column into "", so a row with no CWNAME yields an
                // empty Window_Name rather than null.
                list.Add(new _OPID_CName_WName_Data()
                {
                    _OPID = Convert.ToString(row["COPID"]),
                    Window_Name = Convert.ToString(row["CWNAME"])
                });
            }
            return list;
        }
    }
}
