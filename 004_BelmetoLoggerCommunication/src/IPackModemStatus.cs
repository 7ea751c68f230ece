using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Modem antenna strength and registration state; Empty stands for "not read".
    /// </summary>
    public class IPackModemStatus
    {
        public static readonly IPackModemStatus Empty = new IPackModemStatus();

        public byte AntennaStrength { get; set; }
        public IPackModemRegState RegistrationState { get; set; }
    }
}
