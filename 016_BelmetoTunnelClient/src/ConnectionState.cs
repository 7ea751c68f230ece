/*
 * Lists connection states; Unknown is zero, so an unset value reads as Unknown.
 */
namespace Belmeto.Tunnel.Client
{
    public enum ConnectionState
    {
        Unknown = 0,
        Connected = 1,
        Disconnected = 2,
        Available = 3,
        InUse = 4,
        Active = 5
    }
}
