/// <summary>
/// Holds two internal string constants recording build tool versions.
/// </summary>
internal class ProcessedByFody
{
    internal const string FodyVersion = "2.0.4";
    internal const string Costura = "1.4.0.0";
}
