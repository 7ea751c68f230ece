/*
 * Delegate signatures for manager events: cached-connection and iPack connection changes,
 * connected-equipment updates, and firmware update progress, status and completion.
 */
using Belmeto.Logger.Communication;
using Belmeto.LoggerApp.SymPro.Interfaces;

namespace Belmeto.LoggerApp.SymPro.Managers
{
    public delegate void DelegateCachedConnectionChanged(bool loggerConnected, bool cachedAvailable);

    public delegate void DelegateConnectedDevicesUpdated(IConnectedDevicesManager sender, ConnectedEquipmentInfo info);

    public delegate void DelegateFWUpdateComplete(bool withErrors);

    /// <summary>
    /// percent is nullable, so handlers must cope with progress reported without a percentage.
    /// </summary>
    public delegate void DelegateFirmwareProgress(uint? percent, bool isFWUploading, bool isRebooting);

    public delegate void DelegateFirmwareStatusUpdate(string message, bool summaryMessage);

    public delegate void DelegateIPackConnectionChanged(IConnectedDevicesManager sender, bool isIPackConnected, bool isIPackModemOn);

    public delegate void DelegateIsUpdatingFWChanged(bool isUpdating);
}
