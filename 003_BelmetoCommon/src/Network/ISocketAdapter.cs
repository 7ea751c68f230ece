namespace Belmeto.Common.Network
{
    public interface ISocketAdapter
    {
    }
}
