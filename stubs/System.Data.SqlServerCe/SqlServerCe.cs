// Stand-in for SQL Server Compact (System.Data.SqlServerCe), which is native and runs on Windows
// only. It holds just the classes and members that Interview.PublicCompactDB calls and hands every
// call on to SQLite through Mono.Data.Sqlite. What SQLite lacks is rewritten on the way:
// "SELECT TOP n ..." becomes "SELECT ... LIMIT n" and "int IDENTITY(1,1) PRIMARY KEY" becomes
// "INTEGER PRIMARY KEY".
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public SqlCeConnection(string connectionString)
        {
            Sqlite = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }
    }

    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeEngine(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Creates the empty database file; like SQL Server Compact it refuses a file that exists.
        /// </summary>
        public void CreateDatabase()
        {
            string file = new SqliteConnectionStringBuilder(_connectionString).DataSource;
            if (File.Exists(file))
                throw new IOException("The database file already exists: " + file);
            SqliteConnection.CreateFile(file);
        }

        public void Dispose()
        {
        }
    }

    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
            SqlDbType = dbType;
        }

        public string ParameterName { get; set; }

        public SqlDbType SqlDbType { get; set; }

        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter parameter)
        {
            Items.Add(parameter);
            return parameter;
        }
    }

    public sealed class SqlCeCommand : IDisposable
    {
        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Identity = new Regex(@"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
        private readonly SqliteCommand _command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            string sql = Identity.Replace(commandText, "INTEGER PRIMARY KEY");
            _command = new SqliteCommand(Top.Replace(sql, "SELECT $2 LIMIT $1"), connection.Sqlite);
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            return Bind().ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return Bind().ExecuteScalar();
        }

        internal SqliteCommand Bind()
        {
            _command.Parameters.Clear();
            foreach (SqlCeParameter parameter in Parameters.Items)
                _command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
            return _command;
        }

        public void Dispose()
        {
            _command.Dispose();
        }
    }

    public sealed class SqlCeDataAdapter : IDisposable
    {
        private readonly SqlCeCommand _select;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            _select = new SqlCeCommand(selectCommandText, selectConnection);
        }

        /// <summary>
        /// Opens the connection where it is closed, reads every row into the table and closes it
        /// again.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(_select.Bind()))
                return adapter.Fill(dataTable);
        }

        public void Dispose()
        {
            _select.Dispose();
        }
    }
}
