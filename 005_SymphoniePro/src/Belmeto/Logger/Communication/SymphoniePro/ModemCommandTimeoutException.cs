namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// The iPack's modem did not answer a modem command in time (device status 10045).
    /// </summary>
    public class ModemCommandTimeoutException : GppiException
    {
        public ModemCommandTimeoutException()
        {
        }
    }
}
