/// <summary>
/// A typed counterpart of IIterable, implemented by ThreadBoundEnumerable.
/// </summary>
internal interface IGenericIterable<T> : IIterable
{
    #region Methods

    new IGenericIterator<T> GetIterator();

    #endregion
}
