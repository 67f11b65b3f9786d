/*
 * Rebuilds ActKey.db from schema.sql for each test and checks the store helpers against it: the
 * startup query, parameter binding in Update, the scope of CACINFDbReset, and GetDetails. Parallel
 * runs are turned off for the whole assembly because the tests share that one file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

// Every test shares ActKey.db in the test's folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ActKey.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Makes the tables of ActKey.db anew from schema.sql, then runs rows.
        /// </summary>
        internal static void NewDatabase(string rows)
        {
            string szDir = AppDomain.CurrentDomain.BaseDirectory;
            // Dropping both tables first lets schema.sql create them afresh whatever an earlier
            // test left. rows is appended to the same batch, so each test starts with only its own
            // rows.
            string szSql = "DROP TABLE IF EXISTS CACINF; DROP TABLE IF EXISTS SWS; " + File.ReadAllText(Path.Combine(szDir, "schema.sql")) + rows;
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(szDir, "ActKey.db")))
            using (SQLiteCommand cmd = new SQLiteCommand(szSql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void StartQueriesTellHomePageSuccessPageAndPts()
        {
            // The queries of App.OnStartup for "101\PID" and "101\PID\PTS".
            string szStart = "SELECT CNOD FROM CACINF where COPID ='101' and CVSK='1'";
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            NewDatabase("");
            // With no row the query returns "", the same answer as a row whose CVSK is not '1'.
            Assert.Equal("", objsql.ExecuteScalar(szStart));
            NewDatabase("INSERT INTO CACINF (COPID, CWNAME, CPATH) VALUES ('101', 'App', ''); INSERT INTO SWS (COPID) VALUES ('101');");
            Assert.Equal("", objsql.ExecuteScalar(szStart));
            // CAST is bracketed because it is an SQL keyword. The inserts leave it out, and
            // Convert.ToInt32 would throw on "", so these assertions show that the schema gives it
            // a value that reads as 0.
            Assert.Equal(0, Convert.ToInt32(objsql.ExecuteScalar("SELECT [CAST] FROM SWS where COPID ='101'")));
            Assert.Equal(0, Convert.ToInt32(objsql.ExecuteScalar("SELECT [CAST] FROM CACINF where COPID ='101'")));
            NewDatabase("INSERT INTO CACINF VALUES ('101', 'App', '', 'K', '365', '1', '1', '1');");
            // A full row with CVSK '1' makes the query return its CNOD, "365".
            Assert.Equal("365", objsql.ExecuteScalar(szStart));
        }

        [Fact]
        public void UpdateWritesValuesThatHoldQuotes()
        {
            NewDatabase("INSERT INTO CACINF (COPID) VALUES ('101');");
            SqlLiteDataBase objsql = new SqlLiteDataBase();
            Dictionary<string, string> Details1 = new Dictionary<string, string>();
            // The value holds a quote, a double quote, a semicolon and a comment marker. Bound as
            // @CSK2, it is stored unchanged instead of ending the statement.
            Details1.Add("CSK2", "K'1\"; --");
            Details1.Add("CNOD", "365");
            // Only the values are bound; the where text is spliced into the statement as given.
            objsql.Update("CACINF", Details1, "COPID='101'");
            Assert.Equal("K'1\"; --", objsql.ExecuteScalar("SELECT CSK2 FROM CACINF where COPID='101'"));
            Assert.Equal("365", objsql.ExecuteScalar("SELECT CNOD FROM CACINF where COPID='101'"));
        }

        [Fact]
        public void ResetClearsOnlyTheLicenceColumnsOfOneProduct()
        {
            // Both rows have every licence column set, so the untouched second row shows that the
            // reset's WHERE limits it to one product.
            NewDatabase("INSERT INTO CACINF VALUES ('101', 'App', '/p', 'K', '365', '1', '1', '1'), ('103', 'Other', '/q', 'L', '30', '1', '1', '1');");
            GlobalClass.CACINFDbReset("101");
            DataTable dt = new SqlLiteDataBase().GetDataTable("SELECT * FROM CACINF ORDER BY COPID");
            // The first three columns keep their values, and the five licence columns take the
            // reset's '' and '0's.
            Assert.Equal(new object[] { "101", "App", "/p", "", "0", "0", "0", "0" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "103", "Other", "/q", "L", "30", "1", "1", "1" }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void GetDetailsMapsEachProduct()
        {
            NewDatabase("INSERT INTO CACINF (COPID, CWNAME) VALUES ('101', 'App One'), ('103', 'App Two');");
            List<_OPID_CName_WName_Data> list = new CNameandWNameofapp().GetDetails();
            Assert.Equal(new[] { "101 App One", "103 App Two" }, list.Select(l => l._OPID + " " + l.Window_Name));
        }
    }
}
