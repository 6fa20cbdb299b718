// Stand-in for System.Data.SqlServerCe (SQL Server Compact, a Windows-only database engine).
// It holds the members that ODBCinterface calls and hands the work on to SQLite
// (Mono.Data.Sqlite). The handheld's backslash paths become Unix ones, and the T-SQL that the
// program sends and SQLite lacks is rewritten: convert(nvarchar(n), value, 104|108) and '+'
// joining strings.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal SqliteConnection con;
        internal string file;

        public SqlCeConnection(string connectionString)
        {
            file = connectionString.Substring(connectionString.IndexOf('=') + 1).Trim().Replace('\\', '/');
            con = new SqliteConnection("Data Source=" + file);
        }

        public ConnectionState State { get { return con.State; } }

        public void Open()
        {
            // SQLite would make a missing file; SQL Server Compact refuses to open it.
            if (!File.Exists(file)) { throw new FileNotFoundException("The database file cannot be found. [ Data Source = " + file + " ]"); }
            con.Open();
        }

        public void Close() { con.Close(); }
    }

    public class SqlCeEngine
    {
        string connectionString;

        public SqlCeEngine(string connectionString) { this.connectionString = connectionString; }

        public void CreateDatabase()
        {
            SqliteConnection.CreateFile(new SqlCeConnection(connectionString).file);
        }
    }

    public class SqlCeParameterCollection
    {
        internal SqliteCommand cmd;

        public void AddWithValue(string name, object value) { cmd.Parameters.AddWithValue(name, value); }
    }

    public class SqlCeCommand : IDisposable
    {
        SqliteCommand cmd;

        public SqlCeCommand(string sql, SqlCeConnection connection)
        {
            cmd = new SqliteCommand(Translate(sql), connection.con);
            Parameters = new SqlCeParameterCollection { cmd = cmd };
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery() { return cmd.ExecuteNonQuery(); }

        public SqlCeDataReader ExecuteReader() { return new SqlCeDataReader(cmd.ExecuteReader()); }

        public void Dispose() { cmd.Dispose(); }

        static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"convert\s*\(\s*nvarchar\s*\(\s*\d+\s*\)\s*,\s*([^,]+?)\s*,\s*104\s*\)", "strftime('%d.%m.%Y',$1)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"convert\s*\(\s*nvarchar\s*\(\s*\d+\s*\)\s*,\s*([^,]+?)\s*,\s*108\s*\)", "strftime('%H:%M:%S',$1)", RegexOptions.IgnoreCase);
            // a '+' beside a string literal joins strings
            return Regex.Replace(sql, @"(?<=')\s*\+|\+\s*(?=')", "||");
        }
    }

    public class SqlCeDataReader : IDisposable
    {
        SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader reader) { this.reader = reader; }

        public int FieldCount { get { return reader.FieldCount; } }

        public bool Read() { return reader.Read(); }

        public object GetValue(int i) { return reader.GetValue(i); }

        public void Dispose() { reader.Dispose(); }
    }
}
