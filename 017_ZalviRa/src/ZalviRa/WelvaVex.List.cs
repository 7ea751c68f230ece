using System;
using System.Text;
using System.Windows.Forms;

namespace ZalviRa
{
	public partial class WelvaVex
	{
		/// <summary>
		/// Connection kinds by the protocol code the device library reports (as 015's
		/// ConnectionProtocol numbers them).
		/// </summary>
		private static readonly string[] ConnectionNames = { "None", "Serial", "USB", "TCP/IP in", "TCP/IP out", "CSD", "Tunnel" };

		private void WelvaVex_Load(object sender, EventArgs e)
		{
			this.MsgWnd = base.Handle;
		}

		/// <summary>
		/// Rebuilds the grid from the connections the device library lists: one row per
		/// connection, with its kind, id and device name in columns 6-9 and its equipment info
		/// read at once where the device answers.
		/// </summary>
		private ErrorCodeT ListUpdateAll(byte Type)
		{
			byte protocol = 0;
			uint connectId = 0;
			bool restart = true;
			this.ConnectGrid.Rows.Clear();
			while (Module1.nrgcom_GetNextConnection(ref protocol, ref connectId, restart) == 0)
			{
				restart = false;
				StringBuilder device = new StringBuilder(80);
				Module1.nrgcom_MakeDevName(protocol, connectId, device);
				DataGridViewRow row = this.ConnectGrid.Rows[this.ConnectGrid.Rows.Add()];
				row.Cells[6].Value = protocol < ConnectionNames.Length ? ConnectionNames[protocol] : protocol.ToString();
				row.Cells[7].Value = protocol;
				row.Cells[8].Value = connectId;
				row.Cells[9].Value = device.ToString();
				this.ListUpdateEquip(row);
			}
			this.StatusText.Text = DateTime.Now.ToString("T") + ": " + this.ConnectGrid.Rows.Count + " connection(s)";
			return ErrorCodeT.ErrCon_Success;
		}

		/// <summary>
		/// Fills a row's site, logger, iPack and battery cells from the device's equipment info;
		/// when the device cannot be opened or read, the cells stay empty for EquipTimer to retry.
		/// </summary>
		private void ListUpdateEquip(DataGridViewRow row)
		{
			uint handle = 0;
			if (Module1.nrgcom_Open((string)row.Cells[9].Value, ref handle) != 0)
			{
				return;
			}
			DeviceInfoData info = new DeviceInfoData();
			uint status = Module1.nrgcom_GetEquipInfo(handle, ref info);
			Module1.nrgcom_Close(handle);
			if (status != 0)
			{
				return;
			}
			row.Cells[0].Value = info.SiteNumber;
			row.Cells[1].Value = Encoding.ASCII.GetString(info.SiteDescription).TrimEnd('\0');
			row.Cells[2].Value = info.LoggerSerial;
			row.Cells[3].Value = info.LoggerFirmware;
			row.Cells[4].Value = info.IPackSerial;
			row.Cells[5].Value = info.IPackFirmware;
			row.Cells[10].Value = (info.BatteryTenths / 10.0).ToString("0.0") + " V";
		}

		/// <summary>
		/// Every 5 s: reads the equipment info of listed connections that have none yet.
		/// </summary>
		private void EquipTimer_Tick(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in this.ConnectGrid.Rows)
			{
				if (row.Cells[0].Value == null)
				{
					this.ListUpdateEquip(row);
				}
			}
		}
	}
}
