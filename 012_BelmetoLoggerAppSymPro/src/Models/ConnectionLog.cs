/*
 * Keeps an in-memory record of connection messages, each tagged with a device type and a time, in
 * the order they were added. Add appends one entry; GetLog selects the entries for one device
 * type, or every entry when DeviceType.All is passed, and writes each as a bracketed time, the
 * message and a CRLF.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class ConnectionLog : IConnectionLog
    {
        private readonly ObservableCollection<ConnectionLogDescriptor> _connectionLogDescriptors = new ObservableCollection<ConnectionLogDescriptor>();

        public void Add(DeviceType deviceType, DateTime dateTime, string entry)
        {
            _connectionLogDescriptors.Add(new ConnectionLogDescriptor
            {
                DeviceType = deviceType,
                DateTime = dateTime,
                Entry = entry
            });
        }

        public string GetLog(DeviceType deviceType)
        {
            var rvalue = new StringBuilder();
            // For a specific type the matching entries are copied into a new collection, while All
            // reads the stored collection directly. An entry stored with type All appears only in
            // the All output, because the filter needs an exact match.
            var descriptors = deviceType == DeviceType.All ? _connectionLogDescriptors : new ObservableCollection<ConnectionLogDescriptor>(_connectionLogDescriptors.Where(e => e.DeviceType == deviceType));
            foreach (var item in descriptors)
            {
                rvalue.Append(
                    string.Format("[{0}]: {1}\r\n",
                    item.DateTime,
                    item.Entry));
            }
            return rvalue.ToString();
        }

        private sealed class ConnectionLogDescriptor
        {
            public DeviceType DeviceType { get; set; }
            public DateTime DateTime { get; set; }
            public string Entry { get; set; }
        }

        public enum DeviceType
        {
            Logger,
            IPack,
            All
        }
    }
}
