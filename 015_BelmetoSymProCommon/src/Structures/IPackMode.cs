/*
 * Only Disconnect is defined; default value 0 matches no member.
 */
namespace Belmeto.SymProCommon.Structures
{
    public enum IPackMode
    {
        Disconnect = 1
    }
}
