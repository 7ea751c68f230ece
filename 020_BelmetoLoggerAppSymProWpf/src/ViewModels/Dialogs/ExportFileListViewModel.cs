using System.Collections.Generic;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// The list of files an export wrote.
    /// </summary>
    public class ExportFileListViewModel : BaseViewModel
    {
        public ExportFileListViewModel(IEnumerable<string> fileNames)
        {
            FileNames = fileNames.ToList();
        }

        public List<string> FileNames { get; }
    }
}
