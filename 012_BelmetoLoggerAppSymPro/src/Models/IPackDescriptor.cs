namespace Belmeto.LoggerApp.SymPro.Models
{
    using System;
    using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
    using static Belmeto.SymProCommon.Enums;
    using Belmeto.SymProCommon.Objects;

    /// <summary>
    /// Class IPackDescriptor.
    /// Implements the <see cref="Belmeto.SymProCommon.Objects.CommonDescriptor" />
    /// </summary>
    /// <seealso cref="Belmeto.SymProCommon.Objects.CommonDescriptor" />
    public class IPackDescriptor : CommonDescriptor
    {
        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>The firmware version.</value>
        public virtual string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public virtual uint? SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public virtual IPackModel Model { get; set; }

        /// <summary>
        /// Gets or sets the display model and number.
        /// </summary>
        /// <value>The display model and number.</value>
        public virtual string DisplayModelAndNumber { get; set; }

        /// <summary>
        /// Gets or sets the hardware version.
        /// </summary>
        /// <value>The hardware version.</value>
        public virtual string HardwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the manufacture date.
        /// </summary>
        /// <value>The manufacture date.</value>
        public virtual DateTime? ManufactureDate { get; set; }

        /// <summary>
        /// Gets or sets the serial with model.
        /// </summary>
        /// <value>The serial with model.</value>
        public virtual string SerialWithModel { get; set; }

        /// <summary>
        /// Gets or sets the modem identifier.
        /// </summary>
        /// <value>The modem identifier.</value>
        public virtual string ModemId { get; set; }

        /// <summary>
        /// Gets or sets the type of the modem.
        /// </summary>
        /// <value>The type of the modem.</value>
        public virtual ModemTypes ModemType { get; set; }

        /// <summary>
        /// Gets or sets the dial string.
        /// </summary>
        /// <value>The dial string.</value>
        public virtual string DialString { get; set; }

        /// <summary>
        /// Gets or sets the GSM apn.
        /// </summary>
        /// <value>The GSM apn.</value>
        public virtual string GsmApn { get; set; }

        /// <summary>
        /// Gets or sets the pin.
        /// </summary>
        /// <value>The pin.</value>
        public virtual string Pin { get; set; }

        /// <summary>
        /// Gets or sets the isp username.
        /// </summary>
        /// <value>The isp username.</value>
        public virtual string IspUsername { get; set; }

        /// <summary>
        /// Gets or sets the isp password.
        /// </summary>
        /// <value>The isp password.</value>
        public virtual string IspPassword { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>The ip address.</value>
        public virtual string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the primary DNS server.
        /// </summary>
        /// <value>The primary DNS server.</value>
        public virtual string PrimaryDNSServer { get; set; }

        /// <summary>
        /// Gets or sets the secondary DNS server.
        /// </summary>
        /// <value>The secondary DNS server.</value>
        public virtual string SecondaryDNSServer { get; set; }

        /// <summary>
        /// Gets or sets the gateway.
        /// </summary>
        /// <value>The gateway.</value>
        public virtual string Gateway { get; set; }

        /// <summary>
        /// Gets or sets the subnet mask.
        /// </summary>
        /// <value>The subnet mask.</value>
        public virtual string SubnetMask { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable DHCP].
        /// </summary>
        /// <value><c>true</c> if [enable DHCP]; otherwise, <c>false</c>.</value>
        public virtual bool EnableDHCP { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [bgan].
        /// </summary>
        /// <value><c>true</c> if [bgan]; otherwise, <c>false</c>.</value>
        public virtual bool BGAN { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public virtual string Status { get; set; }

        /// <summary>
        /// Gets or sets the satellites.
        /// </summary>
        /// <value>The satellites.</value>
        public virtual int? Satellites { get; set; }

        /// <summary>
        /// Gets or sets the modem run mode.
        /// </summary>
        /// <value>The modem run mode.</value>
        public virtual IPackModemRunMode ModemRunMode { get; set; }

        /// <summary>
        /// Gets or sets the signal strength.
        /// </summary>
        /// <value>The signal strength.</value>
        public virtual int? SignalStrength { get; set; }

        /// <summary>
        /// Gets or sets the registration.
        /// </summary>
        /// <value>The registration.</value>
        public virtual string Registration { get; set; }

        /// <summary>
        /// Gets or sets the cellular band.
        /// </summary>
        /// <value>The cellular band.</value>
        public virtual string CellularBand { get; set; }

        /// <summary>
        /// Gets or sets the carrier.
        /// </summary>
        /// <value>The carrier.</value>
        public virtual string Carrier { get; set; }

        /// <summary>
        /// Gets or sets the mac address.
        /// </summary>
        /// <value>The mac address.</value>
        public virtual string MacAddress { get; set; }

        /// <summary>
        /// Gets or sets the speed of the modem.
        /// </summary>
        /// <value>The speed of the modem.</value>
        public virtual string ModemSpeed { get; set; }

        /// <summary>
        /// Gets or sets the full duplex.
        /// </summary>
        /// <value>The full duplex.</value>
        public virtual string FullDuplex { get; set; }

        /// <summary>
        /// Gets or sets the crossover.
        /// </summary>
        /// <value>The crossover.</value>
        public virtual string Crossover { get; set; }

        /// <summary>
        /// Gets or sets the state of the run.
        /// </summary>
        /// <value>The state of the run.</value>
        public virtual IPackModemRunState RunState { get; set; }

        /// <summary>
        /// Gets or sets the last error code.
        /// </summary>
        /// <value>The last error code.</value>
        public virtual ushort? LastErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the client count.
        /// </summary>
        /// <value>The client count.</value>
        public virtual uint? ClientCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable modbus].
        /// </summary>
        /// <value><c>true</c> if [enable modbus]; otherwise, <c>false</c>.</value>
        public virtual bool EnableModbus { get; set; }

        /// <summary>
        /// Gets or sets the modbus client count.
        /// </summary>
        /// <value>The modbus client count.</value>
        public virtual uint ModbusClientCount { get; set; }

        /// <summary>
        /// Gets or sets the state of the modbus server.
        /// </summary>
        /// <value>The state of the modbus server.</value>
        public virtual ModbusServerState ModbusServerState { get; set; }

        /// <summary>
        /// Gets or sets the modbus slave address.
        /// </summary>
        /// <value>The modbus slave address.</value>
        public virtual string ModbusSlaveAddress { get; set; }

        /// <summary>
        /// Gets or sets the modbus port.
        /// </summary>
        /// <value>The modbus port.</value>
        public virtual string ModbusPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable modbus security].
        /// </summary>
        /// <value><c>true</c> if [enable modbus security]; otherwise, <c>false</c>.</value>
        public virtual bool EnableModbusSecurity { get; set; }

        /// <summary>
        /// Gets or sets the ip address1.
        /// </summary>
        /// <value>The ip address1.</value>
        public virtual string IpAddress1 { get; set; }

        /// <summary>
        /// Gets or sets the ip address2.
        /// </summary>
        /// <value>The ip address2.</value>
        public virtual string IpAddress2 { get; set; }

        /// <summary>
        /// Gets or sets the ip address3.
        /// </summary>
        /// <value>The ip address3.</value>
        public virtual string IpAddress3 { get; set; }

        /// <summary>
        /// Gets or sets the ip address4.
        /// </summary>
        /// <value>The ip address4.</value>
        public virtual string IpAddress4 { get; set; }

        /// <summary>
        /// Gets or sets the ip address5.
        /// </summary>
        /// <value>The ip address5.</value>
        public virtual string IpAddress5 { get; set; }

        /// <summary>
        /// Gets or sets the ip address6.
        /// </summary>
        /// <value>The ip address6.</value>
        public virtual string IpAddress6 { get; set; }

        /// <summary>
        /// Gets or sets the ip address7.
        /// </summary>
        /// <value>The ip address7.</value>
        public virtual string IpAddress7 { get; set; }

        /// <summary>
        /// Gets or sets the ip address8.
        /// </summary>
        /// <value>The ip address8.</value>
        public virtual string IpAddress8 { get; set; }

        /// <summary>
        /// Gets or sets the ip address9.
        /// </summary>
        /// <value>The ip address9.</value>
        public virtual string IpAddress9 { get; set; }

        /// <summary>
        /// Gets or sets the ip address10.
        /// </summary>
        /// <value>The ip address10.</value>
        public virtual string IpAddress10 { get; set; }
    }
}
