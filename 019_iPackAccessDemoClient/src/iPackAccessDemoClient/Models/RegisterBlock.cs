/*
 * Models a block of consecutive Modbus registers as an ordered list of items, each of which
 * decodes its share of raw data into a typed value. Items are added by offset from
 * StartingAddress, and RegisterCount is derived from the last item, so add items in ascending
 * offset order. Calls must be set, for example from a read result, before ToHeader or ToString is
 * called. Both methods emit the same tab-separated column layout and put four call columns before
 * each item whose address starts a call. RegisterBlockItemSerialize carries only the type and
 * description of an item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using static iPackAccessDemoClient.Models.Enums;

namespace iPackAccessDemoClient.Models
{
    public class RegisterBlock
    {
        public static string FileNameExtension = ".registerconfig";
        /// <summary>
        /// Example: server type Other with Description "Wind" gives "Other Wind.registerconfig".
        /// </summary>
        public string FileName { get { return ServerType.ToString() + " " + Description + RegisterBlock.FileNameExtension; } }

        public RegisterBlock(Enums.ModbusServerEnum serverType, ushort startingAddress, string description)
        {
            ServerType = serverType;
            StartingAddress = startingAddress;
            Description = description;
            Items = new ObservableCollection<RegisterBlockItem>();
        }

        public RegisterBlock()
        {
            ServerType = ModbusServerEnum.Other;
            StartingAddress = 0;
            Description = string.Empty;
            Items = new ObservableCollection<RegisterBlockItem>();
        }

        public Enums.ModbusServerEnum ServerType { get; set; }
        /// <summary>
        /// Null until it is assigned; ToHeader and ToString dereference it.
        /// </summary>
        public List<ModbusClientCallData> Calls { get; set; }
        public ushort StartingAddress { get; set; }
        public ushort RegisterCount
        {
            get
            {
                ushort retVal = 0;
                if (Items.Count > 0)
                {
                    // Takes the end of the last item and counts any gaps. Example: items at offset
                    // 0 (float, 2 registers) and offset 4 (16-bit, 1 register) give 5. An empty
                    // block gives 0.
                    retVal = (ushort)(Items[Items.Count - 1].Offset + Items[Items.Count - 1].NumberOfRegisters);
                }
                return retVal;
            }
        }
        public string Description { get; set; }
        public ObservableCollection<RegisterBlockItem> Items { get; private set; }

        public RegisterBlockItem AddItem(ushort offset, ItemDataType dt, string description)
        {
            // The absolute address is StartingAddress plus offset; for example, 1000 + 4 gives
            // 1004.
            var item = new RegisterBlockItem((ushort)(StartingAddress + offset), offset, dt, description);
            Items.Add(item);
            return item;
        }

        public void ClearAll()
        {
            Items.Clear();
        }

        public string ToHeader()
        {
            List<string> headers = new List<string>();
            foreach (var item in Items)
            {
                // Adds a group of four call columns for each call starting at this item's address,
                // matching the cells that ToString writes.
                for (int i = 0; i < Calls.Count; i++)
                {
                    if (Calls[i].StartingAddress == item.Address)
                    {
                        headers.Add("Timestamp");
                        headers.Add("Start_Address");
                        headers.Add("Register_Count");
                        headers.Add("Duration");
                    }
                }
                headers.Add(item.Description.Replace(" ", "_"));
            }
            if (App.AlternateHeaderNaming.HasValue)
            {
                if (App.AlternateHeaderNaming == true)
                {
                    for (int i = 0; i < headers.Count; i++)
                    {
                        // Only applies when the flag is true. Example: block "Met Data" and column
                        // "Wind_Speed" give "metdata.wind_speed"; any "/" becomes "_".
                        headers[i] = Description.Replace(" ", "").ToLower() + "." + headers[i].Replace(" ", "").ToLower().Replace("/","_");
                    }
                }
            }
            return string.Join("\t", headers.ToArray());
        }

        public override string ToString()
        {
            List<string> data = new List<string>();
            foreach (var item in Items)
            {
                for (int i = 0; i < Calls.Count; i++)
                {
                    if (Calls[i].StartingAddress == item.Address)
                    {
                        // A missing timestamp still adds an empty cell, so the data row stays
                        // aligned with the header.
                        if (Calls[i].StartTimestamp.HasValue)
                        { data.Add(Calls[i].StartTimestamp.Value.ToString("yyyy-MM-dd HH:mm:ss.fff")); }
                        else
                        { data.Add(string.Empty); }
                        data.Add(Calls[i].StartingAddress.ToString());
                        data.Add(Calls[i].NumberOfRegisters.ToString());
                        data.Add(Calls[i].Duration);
                    }
                }
                data.Add(item.Value);
            }
            return string.Join("\t", data.ToArray());
        }
    }

    /// <summary>
    /// Holds only the data type and description, the form used by SerializeRegisterBlock, without
    /// address or data.
    /// </summary>
    public class RegisterBlockItemSerialize
    {
        public RegisterBlockItemSerialize(ItemDataType dataType, string description)
        {
            DataType = dataType;
            Description = description;
        }

        public string Description { get; private set; }
        public ItemDataType DataType { get; private set; }
    }

    public class RegisterBlockItem: RegisterBlockItemSerialize, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            { PropertyChanged(this, new PropertyChangedEventArgs(propName)); }
        }

        public RegisterBlockItem(ushort address, ushort offset, ItemDataType dataType, string description)
            : base(dataType, description)
        {
            Address = address;
            Offset = offset;
            // Two Data slots per register; Value casts each slot to a byte.
            Data = new ushort[NumberOfRegisters * 2]; // DataType switch (OK with default 0)
        }

        public ushort Address { get; private set; }

        public ushort Offset { get; private set; }

        public ushort[] Data { get; private set; }
        public string HEXValue
        {
            get
            {
                List<string> tmp = new List<string>();
                for (int i = 0; i < Data.Length; i++)
                {
                    // Each slot is written as uppercase hex padded to two digits; for example,
                    // {0x12, 0x3, 0, 0xA} gives "12 03 00 0A".
                    tmp.Add(Data[i].ToString("X").PadLeft(2, '0'));
                }
                return string.Join(" ", tmp.ToArray());
            }
        }
        public string DataTypeName { get { return DataType.ToString(); } }
        /// <summary>
        /// Data's contents can change without any setter running, so callers must call this after
        /// writing to the array to refresh Data, Value and HEXValue in bindings.
        /// </summary>
        public void DataUpdated()
        {
            RaisePropertyChanged("Data");
            RaisePropertyChanged("Value");
            RaisePropertyChanged("HEXValue");
        }

        public ushort NumberOfRegisters
        {
            get
            {
                switch (DataType)
                {
                    case ItemDataType.FloatingPoint32Bit:
                    case ItemDataType.UnsignedInteger32Bit:
                        return 2;
                    case ItemDataType.UnsignedInteger16Bit:
                        return 1;
                    default:
                        return 0;
                }
            }
        }

        public string Value
        {
            get
            {
                string retVal = string.Empty;
                switch (DataType)
                {
                    case ItemDataType.UnsignedInteger32Bit:
                        // Bytes are taken in the order Data[2], Data[3], Data[0], Data[1];
                        // BitConverter uses machine byte order. On a little-endian machine, Data
                        // {0,0,1,0} gives 1.
                        retVal = BitConverter.ToUInt32(new byte[] { (byte)Data[2], (byte)Data[3], (byte)Data[0], (byte)Data[1] }, 0).ToString(CultureInfo.InvariantCulture);
                        break;
                    case ItemDataType.FloatingPoint32Bit:
                        var convertedValue = BitConverter.ToSingle(new byte[] { (byte)Data[2], (byte)Data[3], (byte)Data[0], (byte)Data[1] }, 0);
                        // The "r" round-trip format ensures the text parses back to the same
                        // float.
                        retVal = convertedValue.ToString("r", CultureInfo.InvariantCulture);
                        break;
                    case ItemDataType.UnsignedInteger16Bit:
                        // On a little-endian machine Data[0] is the low byte; for example, {0x2C,
                        // 0x01} gives 300.
                        retVal = BitConverter.ToUInt16(new byte[] { (byte)Data[0], (byte)Data[1] }, 0).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        retVal = "Unknown Type";
                        break;
                }
                return retVal;
            }
        }
    }
}
