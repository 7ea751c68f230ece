/*
 * Wraps WPF message boxes in overloads that add a caption, then a button set, then a more-info URL
 * and logo flag; each returns MessageBoxResult.
 */
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IMessageBoxPresenter
    {
        MessageBoxResult ShowMessageBox(string message);
        MessageBoxResult ShowMessageBox(string message, string caption);
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons);
        MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, string moreInfoUrl, bool showLogoIcon);
    }
}
