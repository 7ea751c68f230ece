/*
 * Builds a tooltip for a device from its `ConnectedDevicesManager`. The text starts from the
 * connection status, and for an active connection it adds lines for PIN lockout or PIN access and
 * for every secondary connection protocol. Status, protocol and PIN flags are read first inside a
 * try. The switch then turns them into localized text from `App.GetUIString`. A null value gives
 * the offline tooltip.
 */
using System;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
    /// <summary>
    /// Converts Connection Type Enum to tooltip string
    /// </summary>
    public class ConnectionTypeToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This default is what a null value returns.
            string returnString = App.GetUIString("OfflineTooltip");

            if (value != null)
            {
                ConnectionProtocol protocol = ConnectionProtocol.None;
                ConnectionStatus status = ConnectionStatus.Unknown;
                bool authenticated = true;
                bool lockedOut = false;

                var fConnectedDevicesManager = (ConnectedDevicesManager)value;

                // If reading the manager throws, the exception is logged. The defaults stay in
                // place (protocol `None`, status `Unknown`), which leads to the offline tooltip.
                try
                {
                    protocol = fConnectedDevicesManager.PrimaryConnectionType;
                    status = fConnectedDevicesManager.ConnectionStatus;
                    // Authentication counts as true, and lockout as false, when there is no logger
                    // or descriptor. In that case no PIN line is added.
                    authenticated = fConnectedDevicesManager.Logger == null ||
                                   fConnectedDevicesManager.Logger.Descriptor == null ||
                                   fConnectedDevicesManager.Logger.Descriptor.Authenticated;
                    lockedOut = fConnectedDevicesManager.Logger != null &&
                                fConnectedDevicesManager.Logger.Descriptor != null &&
                                fConnectedDevicesManager.Logger.Descriptor.IsLockedOut;
                }
                catch (Exception ex)
                {
                    App.AnalyticsMonitor.TrackException(ex);
                }

                switch (status)
                {
                    case ConnectionStatus.Active:
                        // The first line is the connected text followed by the localized name of
                        // the primary protocol.
                        returnString = String.Format("{0} {1}",
                                                     App.GetUIString("ConnectedTooltip"),
                                                     App.GetUIString(EnumExtensions.GetResourceKeyID(protocol)));
                        
                        // Lockout takes precedence. The PIN-access line is added only when the
                        // device is not locked out and not authenticated.
                        if (lockedOut)
                        {
                            returnString += String.Format("\r\n{0}", App.GetUIString("LockoutPinTooltip"));
                        }
                        else if (!authenticated)
                        {
                            returnString += String.Format("\r\n{0}",
                                                         App.GetUIString("ConverterLoggerPINAccessEnabled"));
                        }
                        
                        // Each active connection whose protocol differs from the primary one
                        // appends " (Primary)", a line break and a connected line for its own
                        // protocol. For example, with primary A and one other connection B, the
                        // text is "Connected A (Primary)\r\nConnected B".
                        foreach (DeviceConnection connection in fConnectedDevicesManager.ActiveConnections)
                        {
                            if (connection.Protocol != protocol)
                            {
                                returnString += " (" + App.GetUIString("Primary") + ")\r\n" +
                                                String.Format("{0} {1}",
                                                             App.GetUIString("ConnectedTooltip"),
                                                             App.GetUIString(
                                                                 EnumExtensions.GetResourceKeyID(connection.Protocol)));
                            }
                        }
                        
                        break;
                    case ConnectionStatus.InUse:
                        // Unlike the Active case, the protocol goes into the text through the
                        // enum's default string form rather than a localized name. It is followed
                        // by the formatted in-use-by text built from `InUseBy`.
                        returnString = String.Format("{0} {1}. {2}",
                                                     App.GetUIString("ConnectedTooltip"),
                                                     protocol,
                                                     App.GetUIStringFormatted("InUseBy",
                                                                              false,
                                                                              fConnectedDevicesManager.InUseBy));
                        break;
                    case ConnectionStatus.Disconnected:
                    case ConnectionStatus.Unknown:
                        returnString = App.GetUIString("OfflineTooltip");
                        break;
                    case ConnectionStatus.Available:
                        returnString = App.GetUIString("AvailableTooltip");
                        break;
                    default:
                        returnString = App.GetUIString("OfflineTooltip");
                        break;
                }
            }

            return returnString;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
