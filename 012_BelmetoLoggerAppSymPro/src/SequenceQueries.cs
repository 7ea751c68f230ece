/*
 * Declares an internal static class with no members.
 */
namespace Belmeto.LoggerApp.SymPro
{
    internal static class SequenceQueries
    {
    }
}
