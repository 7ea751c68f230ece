using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Interfaces;
using WPFLocalizeExtension.Engine;

namespace Belmeto.LoggerApp.SymPro
{
}
