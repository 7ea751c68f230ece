/// <summary>
/// Which kind of caller first touched StringDecoder; DecryptString tests the CALL bit (16).
/// </summary>
[System.Flags]
internal enum ProtectionFlags
{
    RMH  = 2,
    NOT  = 4,
    ASM  = 8,
    CALL = 16
}
