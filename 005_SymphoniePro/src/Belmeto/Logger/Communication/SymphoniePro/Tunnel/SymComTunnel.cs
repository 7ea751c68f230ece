/*
 * Implements the same connection interface as SymCom over a tunnel client instead of the native
 * library. The constructor seeds EquipInfo from the tunnel client's list of connected loggers,
 * matched by device name, and fills fields the list does not supply with fixed defaults.
 * SendCommand decodes the raw frame and forwards its command, the byte at offset 7 and its payload
 * to the tunnel. A metlink error becomes a SymComException. GetEquipInfo requests equipment info,
 * decrypts the reply with XTEA and maps it into the cached EquipInfo. Close, Disconnect,
 * SetUserMessage and ClearEquipInfoCache do nothing, and no log entries or CommandSent events are
 * produced here.
 */
#region Using statements

using System;

using Belmeto.Logger.Communication.SymphoniePro.Constants;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.SymProCommon;
using Belmeto.Tunnel.Client;
using Belmeto.SymProCommon.Crypt;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Tunnel;
using System.Linq;

#endregion ~Using statements

namespace Belmeto.Logger.Communication.SymphoniePro.Tunnel
{
    public class SymComTunnel : ISymCom
    {
        #region Variables

        /// <summary>
        /// Also used as the lock object in SendCommand, so every SymComTunnel sharing one client is
        /// serialised on it.
        /// </summary>
        private readonly ITunnelClient _tunnelClient;

        /// <summary>
        /// This class never assigns it; it holds whatever a caller sets and is only reported in
        /// exceptions.
        /// </summary>
        private uint _handle;
        private readonly string _deviceName;

        #endregion

        #region Object Construct
        private ConnectedEquipmentInfo _equipmentInfo;
        private ExtendedEquipmentInfo _equipmentInfoExtended;


        public SymComTunnel(string deviceName, ITunnelClient tunnelClient)
        {
            _tunnelClient = tunnelClient;
            _deviceName = deviceName;

            // A null client, a null logger list or no logger with this exact device name leaves
            // EquipInfo null until GetEquipInfo succeeds.
            var loggerInfo = tunnelClient?.ConnectedLoggers?.FirstOrDefault(z => z.DeviceName == deviceName);

            if (loggerInfo != null)
            {
                // Battery voltage is scaled to tenths and truncated into a byte, so 12.6 becomes
                // 126. AttemptsRemaining, iPackPresent, LockoutDays and WiringPanelType are fixed
                // values, because the tunnel listing does not provide them.
                SetEquipInfo(new ConnectedEquipmentInfo()
                {
                    MainBatteryVoltageInTenths = (byte)(loggerInfo.MainBatteryVoltage * 10),
                    PinRequired = loggerInfo.PinRequired,
                    LoggerInfo = new Equipment()
                    {
                        FirmwareVersion = loggerInfo.LoggerFirmwareVersion,
                        SerialNumber = loggerInfo.LoggerSerialNumber,
                        Model = loggerInfo.LoggerModel
                    },
                    iPackInfo = new Equipment()
                    {
                        FirmwareVersion = loggerInfo.IPackFirmwareVersion,
                        SerialNumber = loggerInfo.IPackSerialNumber,
                        Model = loggerInfo.IPackModel
                    },
                    SDCardInserted = loggerInfo.SdCardInserted,
                    SiteDescription = loggerInfo.SiteDescription,
                    SiteNumber = loggerInfo.SiteNumber,
                    UserPresent = loggerInfo.UserPresent,

                    //defaults
                    AttemptsRemaining = 99,
                    iPackPresent = true,
                    LockoutDays = 0,
                    WiringPanelType = WiringPanelTypeExtended.Regular,
                });
            }

            // Unlike EquipInfo, this is always set, to an empty default object.
            SetEquipInfoExtended(new ExtendedEquipmentInfo()
            {
                
            });
        }

        #endregion

        #region Properties

        public uint Handle
        {
            get { return _handle; }
            set { _handle = value; }
        }

        public string DeviceName
        {
            get { return _deviceName; }
        }

        #endregion

        #region Events

        public delegate void DelegateCommandSent(string command, uint handle);

        public static event DelegateCommandSent CommandSent;

        protected static void RaiseCommandSent(string command, uint handle)
        {
            CommandSent?.Invoke(command, handle);
        }

        #endregion

        #region Publics

        public byte[] SendCommand(byte[] flit)
        {
            lock (_tunnelClient)
            {
                var castFlit = GPPIFlit.FromBytes(flit);
                // Reads the raw byte at index 7 of the frame and passes it alongside the decoded
                // command and payload, so the frame must be at least 8 bytes long.
                var result = _tunnelClient.ProcessMetlinkCommand(DeviceName, castFlit.Command,
                    flit[7],
                    castFlit.Payload);
                if (result.Error == ResponseError.MetlinkError)
                {
                    // The error code is read as a UInt16 from bytes 8 and 9 of the response, in
                    // machine byte order.
                    throw new SymComException(ResourceStrings.GetString(192499309), Handle, BitConverter.ToUInt16(result.ResponseBytes, 8));
                }
                // Returns the tunnel's response bytes as they arrive, without decrypting them,
                // whereas GetEquipInfo decrypts its reply.
                return result.ResponseBytes;
            }
        }

        public void Close()
        {
            //no action required
        }

        public void Disconnect()
        {
            //no action required
        }

        /// <summary>
        /// Sends the equipment-info command with 2 as the third argument and an empty payload,
        /// without taking the lock. On any tunnel error it returns a new empty object and leaves
        /// the cached EquipInfo unchanged. A malformed successful reply makes DecryptResponse
        /// throw.
        /// </summary>
        public ConnectedEquipmentInfo GetEquipInfo()
        {
            var command = (ushort)GppiCommands.RequestEquipmentInfo;
            var result = _tunnelClient.ProcessMetlinkCommand(DeviceName, command, 2, new byte[0]);
            if (result.Error == ResponseError.None)
            {
                var response = DecryptResponse(result);

                //quick convert to struct
                var equipInfo = new EquipmentInfoPayload();
                // Wraps the decrypted bytes in a GPPIFlit with the same command to extract the
                // payload, then decodes it into the struct.
                equipInfo.WriteValue(equipInfo.DecodeBytes(new GPPIFlit(command, response).Payload));

                var creator = new ConnectedEquipmentInfoMapper();
                SetEquipInfo(creator.ToConnectedEquipmentInfo(equipInfo));

                return EquipInfo;
            }
            return new ConnectedEquipmentInfo();
        }

        public ConnectedEquipmentInfo EquipInfo
        {
            get { return _equipmentInfo; }
        }

        internal void SetEquipInfo(ConnectedEquipmentInfo value)
        {
            _equipmentInfo = value;
        }

        public ExtendedEquipmentInfo EquipInfoExtended
        {
            get { return _equipmentInfoExtended; }
        }

        internal void SetEquipInfoExtended(ExtendedEquipmentInfo value)
        {
            _equipmentInfoExtended = value;
        }

        /// <summary>
        /// Derives the body length from the response with Conversion.TwoByteToUShort. The body
        /// starts at offset 8 and is copied out, then decrypted in place with XTEA and
        /// GPPITransport.Key. With a 40-byte response, a length of 32 copies bytes 8 to 39, while a
        /// length of 33 does not fit and the method throws.
        /// </summary>
        private static byte[] DecryptResponse(TunnelResponse response)
        {
            if (response.Error == ResponseError.None
                && response.ResponseBytes != null
                && response.ResponseBytes.Length >= 8)
            {
                var end = Conversion.TwoByteToUShort(response.ResponseBytes);
                if (end <= response.ResponseBytes.Length - 8)
                {
                    var resp = new byte[end];
                    for (int i = 8; i < end + 8; i++)
                    {
                        resp[i - 8] = response.ResponseBytes[i];
                    }
                    XTEA.DecryptTea(resp, GPPITransport.Key);
                    return resp;
                }
            }
            // Reached for an error response, null bytes, fewer than 8 bytes, or a length that
            // overruns the buffer.
            throw new Exception("Response was bad");
        }

        /// <summary>
        /// No statistics are available through the tunnel; only the connection type is filled in.
        /// </summary>
        public ConnectionStatistics GetConnectionStats()
        {
            return new ConnectionStatistics
            {
                ConnectionType = ConnectionProtocol.Tunnel
            };
        }

        public void SetUserMessage(UserMessageType type, string message)
        {
            //no action required
        }

        public void ClearEquipInfoCache()
        {
            //no action required
        }

        #endregion
    }
}
