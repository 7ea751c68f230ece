/*
 * Renders the chart grid to a PNG file and opens it, all in one button handler. The stream is
 * closed before the file is handed to the shell, so the image is fully written first.
 */
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Media.Imaging;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Reporting
{
    /// <summary>
    /// Interaction logic for FrequencyDistribution.xaml
    /// </summary>
    public partial class FrequencyDistribution : UserControl
    {
        public FrequencyDistribution()
        {
            InitializeComponent();
        }

        void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            string fn = @"c:\temp\ExportedChart.png";
            // FileMode.Create overwrites any earlier export at the same path.
            using (Stream str = File.Open(fn, FileMode.Create))
            {
                FrequencyDistributionMainGrid.ExportToImage(str, new PngBitmapEncoder());
            }
            // UseShellExecute lets the operating system open the PNG with its associated viewer.
            Process.Start(new ProcessStartInfo(fn) { UseShellExecute = true });
        }
    }
}
