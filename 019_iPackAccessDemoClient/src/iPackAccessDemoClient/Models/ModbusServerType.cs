using System.ComponentModel;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace iPackAccessDemoClient.Models
{
    /// <summary>
    /// The Modbus Server can either be a Symphonie PLUS3, Symphonie PRO or a 'generic' Modbus data server 
    /// </summary>
    public class ModbusServerType
    {
        /// <summary>
        /// Pairs the server enum with a display label. Any value other than the two Symphonie
        /// entries, Other included, gets the label "Other".
        /// </summary>
        public ModbusServerType(Enums.ModbusServerEnum serverType)
        {
            ServerType = serverType;
            switch (serverType)
            {
                case Enums.ModbusServerEnum.Symphonie_Plus3:
                    Description = "SymphoniePLUS3 + iPackACCESS";
                    break;
                case Enums.ModbusServerEnum.Symphonie_PRO:
                    Description = "SymphoniePRO + iPackACCESS";
                    break;
                default:
                    Description = "Other";
                    break;
            }
        }

        public Enums.ModbusServerEnum ServerType { get; private set; }
        public string Description { get; private set; }
    }
}
