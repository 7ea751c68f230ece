/*
 * Implementers expose an observable AdvancedMode collection that can be read or wholly replaced.
 */
using System.Collections.ObjectModel;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public interface IAdvancedModesContainer
    {
        ObservableCollection<AdvancedMode> AdvancedModeCollection { get; set; }
    }
}
