/// <summary>
/// Result codes of the monitor's list functions (a native enum of the C++/CLI module).
/// </summary>
internal enum ErrorCodeT
{
	ErrCon_Success = 0
}
