/*
 * Updates window with an uncapitalized title; closing it first awaits the view model's update
 * refresh when DataContext is an UpdatesViewModel, then closes.
 */
using System.Windows;
using MahApps.Metro.Controls;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    /// Interaction logic for Updates.xaml
    /// </summary>
    public partial class Updates : MetroWindow
    {
        public Updates()
        {
            InitializeComponent();
            TitleCaps = false;
        }

        private async void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if(DataContext is UpdatesViewModel viewModel)
                await viewModel.OnRefreshUpdatesCommand();

            Close();
        }
    }
}
