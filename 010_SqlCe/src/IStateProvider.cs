/// <summary>
/// Supplies handles to shared state that the caller must release when done.
/// </summary>
internal interface IStateProvider
{
    IStateHandle GetStateHandle();
}
