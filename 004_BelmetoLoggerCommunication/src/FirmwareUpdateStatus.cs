using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Progress of a firmware update on the logger: the running process, the component it works
    /// on, the last error and the percentage done.
    /// </summary>
    public class FirmwareUpdateStatus
    {
        public FirmwareUpdateStatus()
        {
            Descriptor = new ComponentDescriptor();
        }

        public FwActiveProcess ActiveProcess { get; set; }
        public ComponentDescriptor Descriptor { get; set; }
        public ushort ErrorCode { get; set; }
        public byte PercentComplete { get; set; }
    }
}
