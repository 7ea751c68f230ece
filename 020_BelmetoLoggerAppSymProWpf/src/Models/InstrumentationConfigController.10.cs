using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.SymProCommon;
namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Instrumentation Configuration Controller
    /// </summary>
    public partial class InstrumentationConfigController
    {
    }
}
