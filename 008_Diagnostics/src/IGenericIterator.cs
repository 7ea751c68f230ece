/// <summary>
/// A typed counterpart of IIterator; DecryptString reads GetCurrent and calls Dispose through it.
/// </summary>
internal interface IGenericIterator<T> : IDisposableIterator, IIterator
{
    #region Methods

    new T GetCurrent();

    #endregion
}
