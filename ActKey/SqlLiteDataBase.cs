using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace ActKey
{
    /// <summary>
    /// The local store: ActKey.db in the program's folder, made from schema.sql.
    /// </summary>
    public class SqlLiteDataBase
    {
        private string szConnection = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActKey.db");

        /// <summary>
        /// Returns the first column of the first row as text, "" where there is no row or the
        /// value is NULL. Values are bound to @0, @1, ... in order.
        /// </summary>
        public string ExecuteScalar(string sql, params string[] values)
        {
            using (SQLiteConnection conn = new SQLiteConnection(szConnection))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@" + i, values[i]);
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }

        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection(szConnection))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, conn))
            {
                adapter.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Sets each column named by a key to its value, bound as a parameter, in the rows that
        /// match where.
        /// </summary>
        public void Update(string table, Dictionary<string, string> values, string where)
        {
            string szSet = string.Join(", ", values.Keys.Select(key => key + " = @" + key));
            using (SQLiteConnection conn = new SQLiteConnection(szConnection))
            using (SQLiteCommand cmd = new SQLiteCommand("UPDATE " + table + " SET " + szSet + " WHERE " + where, conn))
            {
                conn.Open();
                foreach (KeyValuePair<string, string> value in values)
                    cmd.Parameters.AddWithValue("@" + value.Key, value.Value);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
