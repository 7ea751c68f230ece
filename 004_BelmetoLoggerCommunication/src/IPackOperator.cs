using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// One cellular operator the iPack sees: its access type, name and the index the modem gave
    /// it while scanning.
    /// </summary>
    public class IPackOperator
    {
        public MobileAccessType AccessType { get; set; }
        public string Name { get; set; }
        public byte PickedOperatorIndex { get; set; }
    }
}
