/*
 * Holds the Modbus settings of a connected IPack device as editable InstrumentSetting objects: an
 * enable flag, slave address, server port, secure-IP flag and ten IP addresses. Initialize seeds
 * fixed defaults. ReloadIPackModbusSettingsAsync asks the device for its Modbus descriptor, copies
 * its fields onto the IPack descriptor, and then loads each setting from that descriptor.
 * OnDiscardModbusSettings returns each setting to its OldValue. SymPROSite must be set before
 * IPack or the reload is used, because both read through it.
 */
using log4net;
using Belmeto.Logger.Communication;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// Base class for device view models that show Modbus settings. Each setting is a replaceable
    /// InstrumentSetting whose setter raises PropertyChanged under the property's own name, so
    /// bindings follow a swapped object.
    /// </summary>
    public class BaseModbusViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as null. Reading IPack or calling the reload before this is assigned throws a
        /// NullReferenceException.
        /// </summary>
        private ISymPROSite _SymPROSite = null;
        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set { _SymPROSite = value; RaisePropertyChanged("SymPROSite"); }
        }

        /// <summary>
        /// Computed on every read and raises no change notification. It is null when the site
        /// reports no IPack, so callers that assign through it need an IPack to be present.
        /// </summary>
        public IPackDescriptor IPack
        {
            get
            {
                if (SymPROSite.HasIPack())
                {
                    return SymPROSite.ConnectedDevices.IPack.Descriptor;
                }
                return null;
            }
        }

        /// <summary>
        /// Each setting field starts as an empty InstrumentSetting, so bindings never see null
        /// before Initialize or a reload fills it.
        /// </summary>
        private InstrumentSetting _EnableModbus = new InstrumentSetting();
        public InstrumentSetting EnableModbus
        {
            get { return _EnableModbus; }
            set { _EnableModbus = value; RaisePropertyChanged("EnableModbus"); }
        }

        private InstrumentSetting _IsModbusEnabled = new InstrumentSetting();
        public InstrumentSetting IsModbusEnabled
        {
            get { return _IsModbusEnabled; }
            set { _IsModbusEnabled = value; RaisePropertyChanged("IsModbusEnabled"); }
        }

        /// <summary>
        /// Initialize seeds this with an int, but the reload passes IPack.ModbusSlaveAddress, which
        /// has just been given a string. The value type can therefore differ depending on which
        /// method ran last.
        /// </summary>
        private InstrumentSetting _ModbusSlaveAddress = new InstrumentSetting();
        public InstrumentSetting ModbusSlaveAddress
        {
            get { return _ModbusSlaveAddress; }
            set { _ModbusSlaveAddress = value; RaisePropertyChanged("ModbusSlaveAddress"); }
        }

        private InstrumentSetting _ModbusPort = new InstrumentSetting();
        public InstrumentSetting ModbusPort
        {
            get { return _ModbusPort; }
            set { _ModbusPort = value; RaisePropertyChanged("ModbusPort"); }
        }

        private InstrumentSetting _UseSecureIP = new InstrumentSetting();
        public InstrumentSetting UseSecureIP
        {
            get { return _UseSecureIP; }
            set { _UseSecureIP = value; RaisePropertyChanged("UseSecureIP"); }
        }

        /// <summary>
        /// Address1 through Address10 correspond in order to SecureList entries 0 through 9 and to
        /// IPack.IpAddress1 through IpAddress10.
        /// </summary>
        private InstrumentSetting _Address1 = new InstrumentSetting();
        public InstrumentSetting Address1
        {
            get { return _Address1; }
            set { _Address1 = value; RaisePropertyChanged("Address1"); }
        }
        private InstrumentSetting _Address2 = new InstrumentSetting();
        public InstrumentSetting Address2
        {
            get { return _Address2; }
            set { _Address2 = value; RaisePropertyChanged("Address2"); }
        }
        private InstrumentSetting _Address3 = new InstrumentSetting();
        public InstrumentSetting Address3
        {
            get { return _Address3; }
            set { _Address3 = value; RaisePropertyChanged("Address3"); }
        }
        private InstrumentSetting _Address4 = new InstrumentSetting();
        public InstrumentSetting Address4
        {
            get { return _Address4; }
            set { _Address4 = value; RaisePropertyChanged("Address4"); }
        }
        private InstrumentSetting _Address5 = new InstrumentSetting();
        public InstrumentSetting Address5
        {
            get { return _Address5; }
            set { _Address5 = value; RaisePropertyChanged("Address5"); }
        }
        private InstrumentSetting _Address6 = new InstrumentSetting();
        public InstrumentSetting Address6
        {
            get { return _Address6; }
            set { _Address6 = value; RaisePropertyChanged("Address6"); }
        }
        private InstrumentSetting _Address7 = new InstrumentSetting();
        public InstrumentSetting Address7
        {
            get { return _Address7; }
            set { _Address7 = value; RaisePropertyChanged("Address7"); }
        }
        private InstrumentSetting _Address8 = new InstrumentSetting();
        public InstrumentSetting Address8
        {
            get { return _Address8; }
            set { _Address8 = value; RaisePropertyChanged("Address8"); }
        }
        private InstrumentSetting _Address9 = new InstrumentSetting();
        public InstrumentSetting Address9
        {
            get { return _Address9; }
            set { _Address9 = value; RaisePropertyChanged("Address9"); }
        }
        private InstrumentSetting _Address10 = new InstrumentSetting();
        public InstrumentSetting Address10
        {
            get { return _Address10; }
            set { _Address10 = value; RaisePropertyChanged("Address10"); }
        }

        /// <summary>
        /// Must run with an IPack present. The IPack getter is evaluated for each assignment below,
        /// and returns null when no IPack is connected, which makes the assignment throw.
        /// </summary>
        internal async Task ReloadIPackModbusSettingsAsync()
        {
            // The device query completes before any field is touched, so an exception from the
            // query leaves the IPack descriptor and every setting unchanged.
            ModbusDescriptor iipMD = await SymPROSite.ConnectedDevices.IPack.QueryIPackModbusDescriptorAsync();

            // Slave address and port are stored on the descriptor as strings. For example, a
            // ServerPort of 502 becomes "502".
            IPack.ModbusSlaveAddress = iipMD.SlaveAddress.ToString();
            IPack.ModbusPort = iipMD.ServerPort.ToString();
            // Convert.ToBoolean turns the security field into a bool. For a numeric field, any
            // nonzero value gives true.
            IPack.EnableModbusSecurity = Convert.ToBoolean(iipMD.SecurityEnable);
            // This indexes SecureList directly, so the list needs at least ten entries. With
            // fewer, an out-of-range exception stops the copy partway, after the earlier fields
            // are already written.
            IPack.IpAddress1 = iipMD.SecureList[0];
            IPack.IpAddress2 = iipMD.SecureList[1];
            IPack.IpAddress3 = iipMD.SecureList[2];
            IPack.IpAddress4 = iipMD.SecureList[3];
            IPack.IpAddress5 = iipMD.SecureList[4];
            IPack.IpAddress6 = iipMD.SecureList[5];
            IPack.IpAddress7 = iipMD.SecureList[6];
            IPack.IpAddress8 = iipMD.SecureList[7];
            IPack.IpAddress9 = iipMD.SecureList[8];
            IPack.IpAddress10 = iipMD.SecureList[9];

            // Reads IPack.EnableModbus as it stands, because none of the descriptor fields copied
            // above feeds it.
            EnableModbus.SetInstrumentSetting(IPack.EnableModbus, IPack.EnableModbus, true, "EnableModbus");
            // Each setting receives the same device value in both value positions, along with a
            // name string that matches the IPack property name.
            ModbusSlaveAddress.SetInstrumentSetting(IPack.ModbusSlaveAddress, IPack.ModbusSlaveAddress, true, "ModbusSlaveAddress");
            ModbusPort.SetInstrumentSetting(IPack.ModbusPort, IPack.ModbusPort, true, "ModbusPort");
            // The name passed here is "EnableModbusSecurity", the IPack property name, not the
            // view-model property name UseSecureIP.
            UseSecureIP.SetInstrumentSetting(IPack.EnableModbusSecurity, IPack.EnableModbusSecurity, true, "EnableModbusSecurity");
            Address1.SetInstrumentSetting(IPack.IpAddress1, IPack.IpAddress1, true, "IpAddress1");
            Address2.SetInstrumentSetting(IPack.IpAddress2, IPack.IpAddress2, true, "IpAddress2");
            Address3.SetInstrumentSetting(IPack.IpAddress3, IPack.IpAddress3, true, "IpAddress3");
            Address4.SetInstrumentSetting(IPack.IpAddress4, IPack.IpAddress4, true, "IpAddress4");
            Address5.SetInstrumentSetting(IPack.IpAddress5, IPack.IpAddress5, true, "IpAddress5");
            Address6.SetInstrumentSetting(IPack.IpAddress6, IPack.IpAddress6, true, "IpAddress6");
            Address7.SetInstrumentSetting(IPack.IpAddress7, IPack.IpAddress7, true, "IpAddress7");
            Address8.SetInstrumentSetting(IPack.IpAddress8, IPack.IpAddress8, true, "IpAddress8");
            Address9.SetInstrumentSetting(IPack.IpAddress9, IPack.IpAddress9, true, "IpAddress9");
            Address10.SetInstrumentSetting(IPack.IpAddress10, IPack.IpAddress10, true, "IpAddress10");
        }

        /// <summary>
        /// Copies OldValue back into CurrentValue for all fourteen settings that the reload and
        /// Initialize fill. IsModbusEnabled is not included.
        /// </summary>
        public void OnDiscardModbusSettings()
        {
            EnableModbus.CurrentValue = EnableModbus.OldValue;
            ModbusSlaveAddress.CurrentValue = ModbusSlaveAddress.OldValue;
            ModbusPort.CurrentValue = ModbusPort.OldValue;
            UseSecureIP.CurrentValue = UseSecureIP.OldValue;
            Address1.CurrentValue = Address1.OldValue;
            Address2.CurrentValue = Address2.OldValue;
            Address3.CurrentValue = Address3.OldValue;
            Address4.CurrentValue = Address4.OldValue;
            Address5.CurrentValue = Address5.OldValue;
            Address6.CurrentValue = Address6.OldValue;
            Address7.CurrentValue = Address7.OldValue;
            Address8.CurrentValue = Address8.OldValue;
            Address9.CurrentValue = Address9.OldValue;
            Address10.CurrentValue = Address10.OldValue;
        }
        /// <summary>
        /// Sets defaults without contacting the device: Modbus off, slave address 0, port 502 (the
        /// standard Modbus TCP port), secure IP off, and all ten addresses empty. It uses the same
        /// name strings as the reload, so a later reload overwrites these values.
        /// </summary>
        public void Initialize()
        {
            EnableModbus.SetInstrumentSetting(false, false, true, "EnableModbus");
            ModbusSlaveAddress.SetInstrumentSetting(0, 0, true, "ModbusSlaveAddress");
            // Like the slave address, the port is seeded here as the int 502, while the reload
            // supplies the string form taken from IPack.ModbusPort.
            ModbusPort.SetInstrumentSetting(502, 502, true, "ModbusPort");
            UseSecureIP.SetInstrumentSetting(false, false, true, "EnableModbusSecurity");
            // The empty string stands for an unset address slot, so all ten slots start out blank
            // before the device is read.
            Address1.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress1");
            Address2.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress2");
            Address3.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress3");
            Address4.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress4");
            Address5.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress5");
            Address6.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress6");
            Address7.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress7");
            Address8.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress8");
            Address9.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress9");
            Address10.SetInstrumentSetting(string.Empty, string.Empty, true, "IpAddress10");
        }
    }
}
