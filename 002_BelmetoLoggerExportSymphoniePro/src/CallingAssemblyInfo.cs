namespace Belmeto.Logger.Export.SymphoniePro
{
    public class CallingAssemblyInfo
    {
        public CallingAssemblyInfo(CallingAssembly callingAssembly, string version)
        {
            Caller = callingAssembly;
            Version = version;
        }
        
        internal CallingAssembly Caller { get; }

        public string Name
        {
           get
           {
               switch (Caller)
               {
                   case CallingAssembly.SymphonieProDesktop:
                       return "BELMETO Systems SymphoniePRO Desktop Application";
                   case CallingAssembly.ConvertService:
                       return "BELMETO Convert Service";
                   case CallingAssembly.ExportService:
                       return "BELMETO Export Service";
                   default:
                       return "Unknown";
               }
           }
        }

        public string Version { get; }
    }
}
