/*
 * Holds a register block in a form for saving. It keeps the server type, starting address and
 * description, plus items that carry only a data type and a description, with no addresses,
 * offsets or data. Items are kept in the order AddItem is called.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using static iPackAccessDemoClient.Models.Enums;

namespace iPackAccessDemoClient.Models
{
    public class SerializeRegisterBlock
    {
        public SerializeRegisterBlock(Enums.ModbusServerEnum serverType, ushort startingAddress, string description)
        {
            ServerType = serverType;
            StartingAddress = startingAddress;
            Description = description;
            Items = new ObservableCollection<RegisterBlockItemSerialize>();
        }

        public Enums.ModbusServerEnum ServerType { get; private set; }
        public ushort StartingAddress { get; private set; }
        public string Description { get; private set; }
        public ObservableCollection<RegisterBlockItemSerialize> Items { get; private set; }

        /// <summary>
        /// The item stores no offset, so its position in Items is the only record of where it sits.
        /// </summary>
        public RegisterBlockItemSerialize AddItem(Enums.ItemDataType dt, string description)
        {
            var item = new RegisterBlockItemSerialize(dt, description);
            Items.Add(item);
            return item;
        }

        public void ClearAll()
        {
            // Removes the items but keeps the block's type, address and description.
            Items.Clear();
        }

    }
}
