using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro;
using Belmeto.SymProCommon;
using Belmeto.Stubs.LoggerStandIn;
using Belmeto.Tests.LoggerApp;
using Belmeto.PortalStrings;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.LoggerAppSymPro
{
    /// <summary>
    /// Firmware upgrades (ConnectedDevicesManager.UpdateFirmwareAsync -> FirmwareUpdateManager) and
    /// the iPack and its Modbus server (IPackManager), on the site that SymPROSiteManager makes for
    /// the logger stand-in's connection, as the main window's connect path makes it.
    /// </summary>
    [Collection("Logger stand-in")]
    public class FirmwareIPackTests
    {
        /// <summary>A format-2 image file: name, version, hardware target, image length, header CRC, image.</summary>
        private static string ImageFile(string folder, HardwareTargetT target, int imageLength, bool validCrc = true)
        {
            var bytes = new byte[32 + imageLength];
            bytes[0] = 2;
            Conversion.StrToBytesNull("IPACK", 13).CopyTo(bytes, 1);
            Conversion.UIntToBytes(10412).CopyTo(bytes, 14);
            Conversion.UShortToBytes((ushort)target).CopyTo(bytes, 19);
            Conversion.UIntToBytes((uint)imageLength).CopyTo(bytes, 21);
            for (int i = 32; i < bytes.Length; i++)
                bytes[i] = (byte)(i * 7);
            ushort crc = CyclicRedundancyChecker.CalculateCrc(bytes, 0, 29);
            Conversion.UShortToBytes(validCrc ? crc : (ushort)(crc ^ 1)).CopyTo(bytes, 30);
            var path = Path.Combine(folder, target + "-" + imageLength + (validCrc ? "" : "-bad") + ".bin");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        [Fact]
        public async Task Firmware_file_is_stored_on_the_logger_and_the_tower_upload_started()
        {
            using (var connected = new ConnectedStandIn())
            {
                var logger = connected.Logger;
                var devices = (await connected.ConnectAsync()).ConnectedDevices;
                var messages = new List<string>();
                devices.FirmwareStatusUpdate += (message, summary) => messages.Add(message);
                var file = ImageFile(connected.Folder, HardwareTargetT.NRGHWTARG_IPACK_GPS, 900);

                Assert.False(await devices.UpdateFirmwareAsync(file, false, true));

                Assert.Equal(File.ReadAllBytes(file), logger.State.Firmware.Image);
                Assert.True(logger.State.FirmwareUploadRunning);
                Assert.Contains(StringId.SP_FW_UPGRADE_START, messages);
                Assert.False(devices.IsUpdatingFirmware);
            }
        }

        [Fact]
        public async Task An_interrupted_image_goes_on_from_where_it_stopped_without_formatting()
        {
            using (var connected = new ConnectedStandIn())
            {
                var logger = connected.Logger;
                var devices = (await connected.ConnectAsync()).ConnectedDevices;
                var file = ImageFile(connected.Folder, HardwareTargetT.NRGHWTARG_IPACK_GPS, 900);
                var bytes = File.ReadAllBytes(file);
                var stored = new FirmwareStore { Header = bytes.Take(32).ToArray(), Length = (uint)bytes.Length, Image = new byte[bytes.Length], Received = 500 };
                bytes.Take(500).ToArray().CopyTo(stored.Image, 0);
                logger.State.Firmware = stored;

                Assert.False(await devices.UpdateFirmwareAsync(file, false, true));

                // The store the upload began is kept and completed: no format dropped it.
                Assert.Same(stored, logger.State.Firmware);
                Assert.Equal(bytes, stored.Image);
            }
        }

        [Fact]
        public async Task Firmware_files_failing_the_checks_are_refused_before_the_logger_is_written()
        {
            using (var connected = new ConnectedStandIn())
            {
                var logger = connected.Logger;
                var devices = (await connected.ConnectAsync()).ConnectedDevices;

                Assert.True(await devices.UpdateFirmwareAsync(Path.Combine(connected.Folder, "none.bin"), false, true));
                Assert.Contains(StringId.SP_FWUPD_FILENOTFOUND_FORMAT, devices.ErrorUpdatingFirmwareMessage);

                Assert.True(await devices.UpdateFirmwareAsync(ImageFile(connected.Folder, HardwareTargetT.NRGHWTARG_IPACK_GPS, 900, false), false, true));
                Assert.Contains("CRC", devices.ErrorUpdatingFirmwareMessage);

                // An iPack image offered as the logger's firmware.
                Assert.True(await devices.UpdateFirmwareAsync(ImageFile(connected.Folder, HardwareTargetT.NRGHWTARG_IPACK_GPS, 900), false, false));
                Assert.Contains(StringId.SP_FWUPD_INVALIDFIRMWARE_FORMAT, devices.ErrorUpdatingFirmwareMessage);

                Assert.Null(logger.State.Firmware.Header);
            }
        }

        [Fact]
        public async Task IPack_network_settings_status_and_Modbus_through_the_sites_IPackManager()
        {
            using (var connected = new ConnectedStandIn())
            {
                var logger = connected.Logger;
                var ipack = (await connected.ConnectAsync()).ConnectedDevices.IPack;
                Assert.Equal(StringsManager.GetFirmwareName(logger.State.IPackFirmware), ipack.Descriptor.FirmwareVersion);

                Assert.Equal(logger.State.ModemIdent, await ipack.QueryModemIdAsync());
                await ipack.QueryIPackModemStatusAsync();
                Assert.Equal(logger.State.AntennaStrength, ipack.Descriptor.SignalStrength);

                ipack.Descriptor.GsmApn = "standin.apn";
                await ipack.UpdateIPackGSMNetworkSettingsAsync();
                ipack.Descriptor.GsmApn = null;
                Assert.Equal("standin.apn", (await ipack.QueryIPackNetworkGSMSettingsAsync()).GsmApn);

                await ipack.QueryIPackNetworkEthernetSettingsAsync();
                ipack.Descriptor.IPAddress = "10.9.8.7";
                ipack.Descriptor.EnableDHCP = false;
                await ipack.UpdateIPackEthernetNetworkSettingsAsync();
                Assert.Equal("10.9.8.7", (await ipack.QueryIPackNetworkEthernetSettingsAsync()).IPAddress);

                await ipack.SetIPackCellularBandAsync(IPackModemBand.NRGCOMNoBand + 3);
                Assert.Equal(IPackModemBand.NRGCOMNoBand + 3, await ipack.QueryIPackCellularBandAsync());

                await ipack.EnableModbusAsync();
                var modbus = await ipack.QueryIPackModbusDescriptorAsync();
                modbus.ServerPort = 1502;
                await ipack.SetIPackModbusDescriptorAsync(modbus);
                Assert.Equal(1502, (await ipack.QueryIPackModbusDescriptorAsync()).ServerPort);
                await ipack.QueryIPackStatusAsync();
                Assert.True(ipack.Descriptor.EnableModbus);
                await ipack.DisableModbusAsync();
                Assert.False(logger.State.ModbusEnabled);

                await ipack.RebootIPackAsync();
                Assert.Equal(1, logger.State.IPackReboots);
            }
        }
    }
}
