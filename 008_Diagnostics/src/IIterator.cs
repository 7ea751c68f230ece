/// <summary>
/// A minimal enumerator contract; DecryptString calls MoveNext through this interface.
/// </summary>
internal interface IIterator
{
    #region Methods

    bool MoveNext();

    object GetCurrent();

    void Reset();

    #endregion
}

internal interface IDisposableIterator
{
    #region Methods

    void Dispose();

    #endregion
}
