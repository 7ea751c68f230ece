namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Modbus server settings of the iPack; SecureList holds the ten addresses allowed when
    /// security is on.
    /// </summary>
    public class ModbusDescriptor
    {
        public const int SecureListLength = 10;

        public ModbusDescriptor()
        {
            SecureList = new string[SecureListLength];
        }

        public bool PowerOnEnable { get; set; }
        public byte SlaveAddress { get; set; }
        public ushort ServerPort { get; set; }
        public bool SecurityEnable { get; set; }
        public string[] SecureList { get; set; }
    }
}
