// Stands in for MahApps.Metro's MetroWindow: a plain WPF window (no Metro chrome), mapped to the
// XAML namespace http://metro.mahapps.com/winfx/xaml/controls that 020's dialogs declare.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        /// <summary>Whether the title is shown in capitals (kept as set).</summary>
        public bool TitleCaps { get; set; }
    }
}
