using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.Mapping;
using System.Data.SqlServerCe;
using System.Linq;
using System.Reflection;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    /// <summary>
    /// The bulk writer SqlCeDataStore.BulkCopy uses: Run(table) names the destination table,
    /// Run(items) hands over the rows, and Run() writes them in one transaction on its own
    /// connection, one parameterised INSERT per row over the rows' mapped columns. Mapped rows go
    /// to their own table: the import names tables by kind (LoggerTable), not by their SQL name.
    /// </summary>
    internal class SqlCeBulkWriter : IScriptRunner
    {
        private readonly SqlCeConnection m_Connection;
        private string m_DestinationTable;
        private IEnumerable m_Items;

        public SqlCeBulkWriter(string connectionString)
        {
            m_Connection = new SqlCeConnection(connectionString);
        }

        public void Run(string script)
        {
            m_DestinationTable = script;
        }

        public void Run<T>(IEnumerable<T> items)
        {
            m_Items = items;
        }

        public void Run()
        {
            if (string.IsNullOrEmpty(m_DestinationTable) || m_Items == null)
                return;

            var rows = m_Items.Cast<object>().Where(i => i != null).ToList();
            if (rows.Count == 0)
                return;

            var table = rows[0].GetType().GetCustomAttribute<TableAttribute>(false);
            var destination = table == null ? m_DestinationTable : (string.IsNullOrEmpty(table.Name) ? rows[0].GetType().Name : table.Name);

            var columns = new List<KeyValuePair<string, Func<object, object>>>();
            foreach (var property in rows[0].GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var column = property.GetCustomAttribute<ColumnAttribute>(true);
                if (column == null || column.IsDbGenerated)
                    continue;
                var read = property;
                columns.Add(new KeyValuePair<string, Func<object, object>>(string.IsNullOrEmpty(column.Name) ? property.Name : column.Name, o => read.GetValue(o)));
            }

            var opened = false;
            if (m_Connection.State != ConnectionState.Open)
            {
                m_Connection.Open();
                opened = true;
            }

            try
            {
                using (var transaction = m_Connection.BeginTransaction())
                using (var command = new SqlCeCommand(
                    "INSERT INTO [" + destination + "] (" + string.Join(", ", columns.Select(c => "[" + c.Key + "]")) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")",
                    m_Connection))
                {
                    command.Transaction = transaction;
                    for (var i = 0; i < columns.Count; i++)
                        command.Parameters.Add(command.CreateParameter()).ParameterName = "@p" + i;

                    foreach (var row in rows)
                    {
                        for (var i = 0; i < columns.Count; i++)
                        {
                            var value = columns[i].Value(row);
                            var binary = value as System.Data.Linq.Binary;
                            command.Parameters[i].Value = value == null ? DBNull.Value : (binary != null ? (object)binary.ToArray() : value);
                        }
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            finally
            {
                if (opened)
                    m_Connection.Close();
            }
        }

        public void Dispose()
        {
            m_Connection.Dispose();
        }
    }
}
