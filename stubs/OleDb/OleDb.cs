// Stand-in for the Access database engine (System.Data.OleDb with the provider
// Microsoft.ACE.OLEDB.12.0), which Mono does not have: only what
// Telmetec.OLEDB.cls_OLEDB calls, handed on to Mono.Data.Sqlite. The database
// file is an SQLite file under its .accdb name; positional ? parameters bind in
// the order they are added (OleDb ignores their names); Access's MID() is
// registered. Compiled into VocaBoek only on non-Windows builds.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(Access_Mid));
        }

        public OleDbConnection(string connectionString)
        {
            string sFile = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
            Sqlite = new SqliteConnection("Data Source=" + sFile + ";Version=3;FailIfMissing=True");
        }

        public void Open()
        {
            Sqlite.Open();
            try
            {
                // Access refuses a file that is not a database when it opens it
                using (var command = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master", Sqlite))
                    command.ExecuteScalar();
            }
            catch
            {
                Sqlite.Close();
                throw;
            }
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public sealed class OleDbCommand
    {
        internal readonly SqliteCommand Sqlite;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            Sqlite = new SqliteCommand(cmdText, connection.Sqlite);
            Parameters = new OleDbParameterCollection(Sqlite);
        }

        public OleDbParameterCollection Parameters { get; }

        public int ExecuteNonQuery()
        {
            return Sqlite.ExecuteNonQuery();
        }
    }

    public sealed class OleDbParameterCollection
    {
        private readonly SqliteCommand _my_Command;

        internal OleDbParameterCollection(SqliteCommand this_Command)
        {
            _my_Command = this_Command;
        }

        public void AddWithValue(string parameterName, object value)
        {
            // positional: the name is not used, as with OleDb
            _my_Command.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public sealed class OleDbDataAdapter
    {
        internal readonly SqliteDataAdapter Sqlite;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
            Sqlite = new SqliteDataAdapter(SelectCommand.Sqlite);
        }

        public OleDbCommand SelectCommand { get; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Sqlite.Fill(dataSet, srcTable);
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return Sqlite.Update(dataSet, srcTable);
        }
    }

    public sealed class OleDbCommandBuilder
    {
        private readonly SqliteCommandBuilder _my_Builder;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            _my_Builder = new SqliteCommandBuilder(adapter.Sqlite);
        }
    }

    // Access's MID(text, start, length): start counts from 1
    [SqliteFunction(Name = "MID", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal sealed class Access_Mid : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return null;
            string sText = Convert.ToString(args[0]);
            int iStart = Math.Max(Convert.ToInt32(args[1]) - 1, 0);
            if (iStart >= sText.Length)
                return "";
            return sText.Substring(iStart, Math.Min(Convert.ToInt32(args[2]), sText.Length - iStart));
        }
    }
}
