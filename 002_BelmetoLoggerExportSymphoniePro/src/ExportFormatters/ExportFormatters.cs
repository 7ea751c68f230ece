namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// The formatters of one export configuration, one per data kind and per diagnostic quantity,
    /// plus the header, timestamp and channel order settings. Each starts with its defaults.
    /// </summary>
    public class ExportFormatters
    {
        public ExportHeaderFormatter ExportHeaderFormatter { get; set; } = new ExportHeaderFormatter();
        public TimestampModeFormatter TimestampModeFormatter { get; set; } = new TimestampModeFormatter();
        public ChannelOrderFormatter ChannelOrderFormatter { get; set; } = new ChannelOrderFormatter();

        public AnemometerFormatter AnemometerFormatter { get; set; } = new AnemometerFormatter();
        public AnalogFormatter AnalogFormatter { get; set; } = new AnalogFormatter();
        public SimpleAnalogFormatter SimpleAnalogFormatter { get; set; } = new SimpleAnalogFormatter();
        public TotalizerFormatter TotalizerFormatter { get; set; } = new TotalizerFormatter();
        public VaneFormatter VaneFormatter { get; set; } = new VaneFormatter();

        public IPackBatteryDiagnosticFormatter IPackBatteryDiagnosticFormatter { get; set; } = new IPackBatteryDiagnosticFormatter();
        public LoggerBatteryDiagnosticFormatter LoggerBatteryDiagnosticFormatter { get; set; } = new LoggerBatteryDiagnosticFormatter();
        public Belmeto.LoggerApp.SymPro.Export.BoardTemperatureDiagnosticFormatter BoardTemperatureDiagnosticFormatter { get; set; } = new Belmeto.LoggerApp.SymPro.Export.BoardTemperatureDiagnosticFormatter();
        public ExcitationCurrent12VDiagnosticFormatter ExcitationCurrent12VDiagnosticFormatter { get; set; } = new ExcitationCurrent12VDiagnosticFormatter();
        public ExcitationCurrent5VDiagnosticFormatter ExcitationCurrent5VDiagnosticFormatter { get; set; } = new ExcitationCurrent5VDiagnosticFormatter();
    }
}
