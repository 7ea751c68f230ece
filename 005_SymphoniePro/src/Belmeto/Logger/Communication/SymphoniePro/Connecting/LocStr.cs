namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    /// <summary>
    /// Text keys of the site connectors' messages and labels.
    /// </summary>
    internal enum LocStr
    {
        LoginTimeout,
        ConnectionId,
        DeviceHandleSc,
        Status,
        Protocol,
        Equipment
    }

    internal static class LocStrExtensions
    {
        /// <summary>
        /// Text of a key for the user interface; no translation table ships, so the key's name
        /// is the text.
        /// </summary>
        internal static string UITextLocalize(this LocStr key)
        {
            return key.ToString();
        }
    }
}
