/// <summary>
/// A non-generic counterpart of IGenericIterable, implemented by ThreadBoundEnumerable.
/// </summary>
internal interface IIterable
{
    #region Methods

    IIterator GetIterator();

    #endregion
}
