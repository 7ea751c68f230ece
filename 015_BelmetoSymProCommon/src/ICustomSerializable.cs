/*
 * Implementers return their byte form for a given tunnel client version.
 */
namespace Belmeto.SymProCommon
{
    public interface ICustomSerializable
    {
        byte[] Serialize(string tunnelClientVersion);
    }
}
