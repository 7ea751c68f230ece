/// <summary>
/// Reloads held data so later reads show current database contents.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
