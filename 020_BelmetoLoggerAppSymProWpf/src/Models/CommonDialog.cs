using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// One entry of a file dialog's filter: the text shown and its pattern (e.g. "*.ini").
    /// </summary>
    public class FilterEntry
    {
        public FilterEntry(string display, string extension)
        {
            Display = display;
            Extension = extension;
        }

        public string Display { get; }

        public string Extension { get; }
    }

    /// <summary>
    /// Asks the user for a file to open or a file to save, with the given filter entries.
    /// </summary>
    public class CommonDialog
    {
        public string InitialDirectory { get; set; }

        public string DefaultExtension { get; set; }

        public string Title { get; set; }

        public string FileName { get; set; }

        public List<FilterEntry> Filter { get; } = new List<FilterEntry>();

        public bool ShowOpen()
        {
            return Show(new OpenFileDialog());
        }

        public bool ShowSave()
        {
            return Show(new SaveFileDialog());
        }

        private bool Show(FileDialog dialog)
        {
            dialog.InitialDirectory = InitialDirectory;
            dialog.DefaultExt = DefaultExtension?.TrimStart('*');
            dialog.Title = Title;
            dialog.FileName = FileName;
            dialog.Filter = string.Join("|", Filter.Select(f => f.Display + "|" + f.Extension));
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
            FileName = dialog.FileName;
            return true;
        }
    }
}
