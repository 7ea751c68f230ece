// Stands in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe: SqlCeConnection,
// SqlCeCommand, SqlCeDataAdapter) as 010 calls it, handing the work on to Microsoft.Data.Sqlite.
// The connection string's "Data Source" is the database file; "Max Database Size" and the other
// SQL CE settings have no SQLite counterpart and are dropped.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
        public SqlCeConnection(string connectionString) : base(ToSqlite(connectionString))
        {
        }

        /// <summary>
        /// Keeps only the data source. Like SQL CE, opening never creates a missing file
        /// (Mode=ReadWrite); a new file is made by the creating code.
        /// </summary>
        public static string ToSqlite(string connectionString)
        {
            var builder = new SqliteConnectionStringBuilder();
            builder.DataSource = DataSourceOf(connectionString);
            builder.Mode = SqliteOpenMode.ReadWrite;
            builder.Pooling = false;
            return builder.ToString();
        }

        /// <summary>
        /// The "Data Source" of a SQL CE connection string, or the text itself when it is a plain path.
        /// </summary>
        public static string DataSourceOf(string connectionString)
        {
            if (connectionString == null)
                return string.Empty;
            foreach (var part in connectionString.Split(';'))
            {
                var index = part.IndexOf('=');
                if (index < 0)
                    continue;
                var key = part.Substring(0, index).Trim();
                if (string.Equals(key, "Data Source", StringComparison.OrdinalIgnoreCase) || string.Equals(key, "DataSource", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(index + 1).Trim();
            }
            return connectionString.Contains("=") ? string.Empty : connectionString.Trim();
        }
    }

    public class SqlCeCommand : SqliteCommand
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection) : base(commandText, connection)
        {
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        private readonly string m_SelectText;
        private readonly SqlCeConnection m_Connection;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            m_SelectText = selectCommandText;
            m_Connection = selectConnection;
        }

        /// <summary>
        /// Runs the select and adds its rows to the table. SQLite keeps date/time values as text;
        /// a column whose values all read as date/time comes back as DateTime, as SQL CE gives it.
        /// The connection is opened and closed here only when it was closed.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            var opened = false;
            if (m_Connection.State != ConnectionState.Open)
            {
                m_Connection.Open();
                opened = true;
            }

            try
            {
                using (var command = new SqlCeCommand(m_SelectText, m_Connection))
                using (var reader = command.ExecuteReader())
                {
                    var names = new string[reader.FieldCount];
                    for (var i = 0; i < reader.FieldCount; i++)
                        names[i] = reader.GetName(i);

                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(values);
                    }

                    for (var i = 0; i < names.Length; i++)
                    {
                        if (dataTable.Columns.Contains(names[i]))
                            continue;
                        dataTable.Columns.Add(names[i], ColumnType(rows, i));
                    }

                    foreach (var values in rows)
                    {
                        var row = dataTable.NewRow();
                        for (var i = 0; i < names.Length; i++)
                        {
                            var column = dataTable.Columns[names[i]];
                            row[column] = ConvertValue(values[i], column.DataType);
                        }
                        dataTable.Rows.Add(row);
                    }
                    return rows.Count;
                }
            }
            finally
            {
                if (opened)
                    m_Connection.Close();
            }
        }

        private static readonly Regex DateTimeText = new Regex(@"^\d{4}-\d{2}-\d{2}[ T]\d{2}:\d{2}(:\d{2}(\.\d+)?)?$");

        private static Type ColumnType(List<object[]> rows, int index)
        {
            Type found = null;
            var allDates = true;
            foreach (var values in rows)
            {
                var value = values[index];
                if (value == null || value is DBNull)
                    continue;
                var text = value as string;
                if (text == null || !DateTimeText.IsMatch(text))
                    allDates = false;
                if (found == null)
                    found = value.GetType();
            }
            if (found == null)
                return typeof(object);
            return allDates ? typeof(DateTime) : found;
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull)
                return DBNull.Value;
            if (type == typeof(DateTime) && value is string)
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            if (type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public void Dispose()
        {
        }
    }
}
