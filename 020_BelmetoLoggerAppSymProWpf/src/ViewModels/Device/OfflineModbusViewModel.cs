namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// View Model for Modbus
    /// </summary>
    public class OfflineModbusViewModel : BaseModbusViewModel
    {
        #region Constructors

        /// <summary>
        /// Offline counterpart with no site, connection events or device reads.
        /// </summary>
        public OfflineModbusViewModel()
            : base()
        {
        }
        #endregion
    }
}
