using System.Collections.Generic;
using static iPackAccessDemoClient.Models.Enums;

namespace iPackAccessDemoClient.Models
{
    /// <summary>
    /// The register blocks of each server type, in the order the window lists them. A Symphonie
    /// server's first block is "ALL" (all its other blocks, read in turn); its input registers are
    /// the header (site, logger and iPack, battery) at 0, the logger's date and time at 15, and
    /// from 21 four floats a channel (average, SD, minimum, maximum). 32-bit values come high word
    /// first.
    /// </summary>
    public static class BlockDefinitions
    {
        public static readonly List<RegisterBlock> RegisterBlocks = new List<RegisterBlock>();

        static BlockDefinitions()
        {
            AddSymphonieBlocks(ModbusServerEnum.Symphonie_Plus3, AppCode.NUM_PLUS3_CHANNELS);
            AddSymphonieBlocks(ModbusServerEnum.Symphonie_PRO, AppCode.NUM_PRO_CHANNELS);

            // Any other server: its first input registers as plain words.
            var other = new RegisterBlock(ModbusServerEnum.Other, 0, "Input Registers");
            for (ushort i = 0; i < 10; i++)
                other.AddItem(i, ItemDataType.UnsignedInteger16Bit, "Register " + i);
            RegisterBlocks.Add(other);
        }

        private static void AddSymphonieBlocks(ModbusServerEnum serverType, int channels)
        {
            RegisterBlocks.Add(new RegisterBlock(serverType, 0, "ALL"));

            var header = new RegisterBlock(serverType, 0, "Header");
            header.AddItem(0, ItemDataType.UnsignedInteger32Bit, "Site Number");
            header.AddItem(2, ItemDataType.UnsignedInteger32Bit, "Logger Serial");
            header.AddItem(4, ItemDataType.UnsignedInteger16Bit, "Logger Model");
            header.AddItem(5, ItemDataType.UnsignedInteger32Bit, "Logger Firmware");
            header.AddItem(7, ItemDataType.UnsignedInteger32Bit, "iPack Serial");
            header.AddItem(9, ItemDataType.UnsignedInteger32Bit, "iPack Firmware");
            header.AddItem(11, ItemDataType.FloatingPoint32Bit, "Battery Voltage");
            header.AddItem(13, ItemDataType.UnsignedInteger16Bit, "Antenna Strength");
            header.AddItem(14, ItemDataType.UnsignedInteger16Bit, "Package Count");
            RegisterBlocks.Add(header);

            var date = new RegisterBlock(serverType, 15, "Date");
            string[] dateParts = { "Year", "Month", "Day", "Hour", "Minute", "Second" };
            for (ushort i = 0; i < AppCode.NUM_DATE; i++)
                date.AddItem(i, ItemDataType.UnsignedInteger16Bit, dateParts[i]);
            RegisterBlocks.Add(date);

            var channelBlock = new RegisterBlock(serverType, 21, "Channels");
            string[] statistics = { "Avg", "SD", "Min", "Max" };
            for (int channel = 0; channel < channels; channel++)
            {
                for (int i = 0; i < statistics.Length; i++)
                    channelBlock.AddItem((ushort)(8 * channel + 2 * i), ItemDataType.FloatingPoint32Bit, "Ch" + (channel + 1) + " " + statistics[i]);
            }
            RegisterBlocks.Add(channelBlock);
        }
    }
}
