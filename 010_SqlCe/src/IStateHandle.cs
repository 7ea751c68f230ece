/// <summary>
/// Check IsReady before GetState, and call Release exactly once after use.
/// </summary>
internal interface IStateHandle
{
    bool IsReady();
    object GetState();
    void Release();
}
