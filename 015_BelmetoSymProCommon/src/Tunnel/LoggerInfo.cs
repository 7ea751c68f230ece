using System;
using System.IO;
using System.Xml.Serialization;

namespace Belmeto.SymProCommon.Tunnel
{
    [Serializable]
    public class LoggerInfo : ICustomSerializable
    {
        public LoggerInfo()
        {
        }

        public byte[] Serialize(string tunnelClientVersionString = "0.0.0")
        {
            // The Version constructor needs two to four numeric parts; the default "0.0.0" parses
            // and compares below 1.1.3.117.
            var tunnelClientVersion = new Version(tunnelClientVersionString);
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.WriteNullableString(DeviceName);
                bw.Write(SiteNumber);
                bw.Write(LoggerModel);
                bw.Write(LoggerSerialNumber);
                bw.Write(LoggerFirmwareVersion);
                bw.Write(IPackFirmwareVersion);
                bw.Write(IPackModel);
                bw.Write(IPackSerialNumber);
                bw.WriteNullableString(SiteDescription);
                bw.Write(DegreesLatitude);
                bw.Write(DegreesLongitude);
                bw.WriteNullableString(ProjectName);
                bw.WriteNullableString(LocationName);
                bw.Write(EquipmentInformationRequestCount);
                bw.Write(MetLinkSendRequestCount);
                bw.WriteNullableString(InUseByName);
                // This slot belongs to InUseByHandle, which Deserialize reads back, but it is
                // always written as null, so a handle set on the sender is not sent.
                bw.WriteNullableString(null);
                bw.Write(MainBatteryVoltage);
                bw.Write(PinRequired);
                bw.Write(SdCardInserted);
                bw.Write(UserPresent);
                if (tunnelClientVersion.CompareTo(new Version("1.1.3.117")) >= 0)
                {
                    bw.Write(LockoutDays);
                    bw.Write(AttemptsRemaining);
                    bw.Write(WiringPanelType);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads fields in the exact order and widths Serialize writes them, for example a uint
        /// read for SiteNumber and a ushort read for LoggerModel.
        /// </summary>
        public static LoggerInfo Deserialize(byte[] data, string tunnelClientVersionString = "0.0.0")
        {
            var tunnelClientVersion = new Version(tunnelClientVersionString);
            var li = new LoggerInfo();
            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                // Nullable strings are read with ReadSerializedString to pair with
                // WriteNullableString on the writing side.
                li.DeviceName = br.ReadSerializedString();
                li.SiteNumber = br.ReadUInt32();
                li.LoggerModel = br.ReadUInt16();
                li.LoggerSerialNumber = br.ReadUInt32();
                li.LoggerFirmwareVersion = br.ReadUInt32();
                li.IPackFirmwareVersion = br.ReadUInt32();
                li.IPackModel = br.ReadUInt16();
                li.IPackSerialNumber = br.ReadUInt32();
                li.SiteDescription = br.ReadSerializedString();
                li.DegreesLatitude = br.ReadDouble();
                li.DegreesLongitude = br.ReadDouble();
                li.ProjectName = br.ReadSerializedString();
                li.LocationName = br.ReadSerializedString();
                li.EquipmentInformationRequestCount = br.ReadUInt32();
                li.MetLinkSendRequestCount = br.ReadUInt32();
                li.InUseByName = br.ReadSerializedString();
                li.InUseByHandle = br.ReadSerializedString();
                li.MainBatteryVoltage = br.ReadDouble();
                li.PinRequired = br.ReadBoolean();
                li.SdCardInserted = br.ReadBoolean();
                li.UserPresent = br.ReadBoolean();
                // Below the version threshold the three fields keep their default of 0.
                if (tunnelClientVersion.CompareTo(new Version("1.1.3.117")) >= 0)
                {
                    li.LockoutDays = br.ReadByte();
                    li.AttemptsRemaining = br.ReadByte();
                    li.WiringPanelType = br.ReadByte();
                }
            }

            return li;
        }

        /// <summary>
        /// Used to identify the device to proxy requests to
        /// </summary>
        public string DeviceName { get; set; }

        public uint SiteNumber { get; set; }

        public ushort LoggerModel { get; set; }

        public uint LoggerSerialNumber { get; set; }

        public uint LoggerFirmwareVersion { get; set; }

        public uint IPackFirmwareVersion { get; set; }

        public ushort IPackModel { get; set; }

        public uint IPackSerialNumber { get; set; }

        public string SiteDescription { get; set; }

        public double DegreesLatitude { get; set; }

        public double DegreesLongitude { get; set; }

        public string ProjectName { get; set; }

        public string LocationName { get; set; }

        public double MainBatteryVoltage { get; set; }

        public bool PinRequired { get; set; }

        public bool SdCardInserted { get; set; }

        public bool UserPresent { get; set; }

        /// <summary>
        /// Request counters, each sent as a four-byte uint.
        /// </summary>
        public uint EquipmentInformationRequestCount { get; set; }

        public uint MetLinkSendRequestCount { get; set; }

        public string InUseByName { get; set; }

        public byte LockoutDays { get; set; }

        public byte AttemptsRemaining { get; set; }

        public byte WiringPanelType { get; set; }

        /// <summary>
        /// This field is filled in by the server
        /// </summary>
        [XmlIgnore]
        public string InUseByHandle { get; set; }
    }
}
