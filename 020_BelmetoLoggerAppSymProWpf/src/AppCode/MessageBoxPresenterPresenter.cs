using System.Windows;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Shows message boxes through the application context (the presenter view models take when
    /// none is handed in).
    /// </summary>
    public class MessageBoxPresenterPresenter : IMessageBoxPresenter
    {
        public MessageBoxResult ShowMessageBox(string message) => SymProAppContext.Instance.ShowMessageBox(message);

        public MessageBoxResult ShowMessageBox(string message, string caption) => SymProAppContext.Instance.ShowMessageBox(message, caption);

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons) => SymProAppContext.Instance.ShowMessageBox(message, caption, buttons);

        public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, string moreInfoUrl, bool showLogoIcon) =>
            SymProAppContext.Instance.ShowMessageBox(message, caption, buttons, moreInfoUrl, showLogoIcon);
    }
}
