using System;
using System.Windows.Forms;

namespace ZalviRa
{
	internal static class Program
	{
		/// <summary>
		/// Entry point: runs the monitor form, which hides itself into the tray after its first
		/// tick.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.Run(new WelvaVex());
		}
	}
}
