using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;

namespace MelveTro
{
    /// <summary>
    /// One SQL Server Compact database file. Values of new SQL travel as parameters @p0, @p1, ...
    /// The query methods open the connection again when it was closed.
    /// </summary>
    public class ODBCinterface
    {
        public SqlCeConnection oleCon;

        /// <summary>
        /// A file that cannot be opened leaves oleCon closed. create makes a missing file empty.
        /// </summary>
        public ODBCinterface(string file, bool create)
        {
            string cs = "Data Source=" + file;
            oleCon = new SqlCeConnection(cs);
            try
            {
                if (create && !File.Exists(file))
                {
                    new SqlCeEngine(cs).CreateDatabase();
                }
                connect();
            }
            catch
            {
            }
        }

        public void connect()
        {
            if (oleCon.State != ConnectionState.Open) { oleCon.Open(); }
        }

        public void disconnect()
        {
            oleCon.Close();
        }

        SqlCeCommand command(string sql, object[] values)
        {
            connect();
            SqlCeCommand cmd = new SqlCeCommand(sql, oleCon);
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        /// <summary>
        /// All rows as text: NULL gives null, a date "dd.MM.yyyy HH:mm:ss".
        /// </summary>
        public string[,] execSQL(string sql, params object[] values)
        {
            List<string[]> rows = new List<string[]>();
            int cols;
            using (SqlCeCommand cmd = command(sql, values))
            using (SqlCeDataReader r = cmd.ExecuteReader())
            {
                cols = r.FieldCount;
                while (r.Read())
                {
                    string[] row = new string[cols];
                    for (int i = 0; i < cols; i++)
                    {
                        object v = r.GetValue(i);
                        row[i] = v is DBNull ? null : v is DateTime ? ((DateTime)v).ToString(Configuration.DateFormat, CultureInfo.InvariantCulture) : v.ToString();
                    }
                    rows.Add(row);
                }
            }
            string[,] res = new string[rows.Count, cols];
            for (int i = 0; i < rows.Count; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    res[i, j] = rows[i][j];
                }
            }
            return res;
        }

        /// <summary>
        /// The first cell of the first row, or def when there is none or it is NULL.
        /// </summary>
        public string execSQLone(string sql, string def, params object[] values)
        {
            string[,] res = execSQL(sql, values);
            return res.GetLength(0) > 0 && res[0, 0] != null ? res[0, 0] : def;
        }

        /// <summary>
        /// Throws on error; returns the number of rows changed.
        /// </summary>
        public int updSQL(string sql, params object[] values)
        {
            using (SqlCeCommand cmd = command(sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
