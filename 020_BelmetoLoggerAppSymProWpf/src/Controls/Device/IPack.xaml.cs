using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon.Models;
using Belmeto.SymProCommon.Models.Communication;
using System.Windows;
using System.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Device
{
	/// <summary>
	/// Interaction logic for IPack.xaml
	/// </summary>
	public partial class IPack : UserControl
	{
		public IPack()
		{
			InitializeComponent();
		}
	}
}
