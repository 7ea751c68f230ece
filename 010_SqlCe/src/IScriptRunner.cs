using System;
using System.Collections.Generic;

/// <summary>
/// Runs SQL scripts or bulk item inserts; dispose it to free the underlying connection.
/// </summary>
internal interface IScriptRunner : IDisposable
{
    void Run(string script);
    void Run<T>(IEnumerable<T> items);
    /// <summary>
    /// Writes what the runs before it gave: the items into the named table.
    /// </summary>
    void Run();
}
