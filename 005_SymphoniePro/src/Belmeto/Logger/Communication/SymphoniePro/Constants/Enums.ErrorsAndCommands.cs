namespace Belmeto.Logger.Communication.SymphoniePro.Constants
{
    public static partial class Enums
    {
        /// <summary>Device library statuses the managed side acts on.</summary>
        public enum Error : uint
        {
            ConnectionUSBInvalidHandle = ErrorCodes.NRGUSB_INVALID_DEV_ERR
        }

        /// <summary>GPPI commands sent by number outside the request classes.</summary>
        public enum GppiCommands : ushort
        {
            RequestEquipmentInfo = FlitCommands.GET_EQUIP_INFO
        }
    }
}
