/*
 * User control that only loads its layout from markup and holds no logic of its own.
 */
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for StoredData.xaml
	/// </summary>
	public partial class StoredData : UserControl
	{
		public StoredData()
		{
			InitializeComponent();
		}
	}
}
