namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    /// <summary>
    /// The device library calls the site connectors make (listing, naming, opening, closing,
    /// disconnecting and raw frames); every call returns the library's status, 0 = ok.
    /// </summary>
    internal interface ISymComBridge
    {
        /// <summary>Next connection of the library's list (nrgcom_GetNextConnection).</summary>
        uint GetNextConnection(ref byte protocol, ref uint connectionId, bool restart);

        /// <summary>Device name of a connection into the given 80-character buffer (nrgcom_MakeDevName).</summary>
        uint MakeDevName(uint protocol, uint connectionId, ref string name);

        /// <summary>Opens a device by name (nrgcom_Open).</summary>
        uint Open(string deviceName, ref uint handle);

        /// <summary>Closes a device handle (nrgcom_Close).</summary>
        uint Close(uint handle);

        /// <summary>Drops the connection behind a handle (nrgcom_Disconnect).</summary>
        uint Disconnect(uint handle);

        /// <summary>Sends a raw frame; the reply comes back in the same buffer (nrgcom_ExecuteRawMsg).</summary>
        uint ExecuteRawMsg(uint handle, byte[] bytes, uint timeoutInMs);
    }
}
