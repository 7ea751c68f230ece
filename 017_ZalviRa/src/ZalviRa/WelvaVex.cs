/*
 * Tray-resident monitor window that lists connections in a grid. The form starts fully
 * transparent. HideTimer fires once after 1 ms, hides the form, makes it opaque, fills the list
 * and starts PumpTimer, which calls Module1.nrgcom_Pump every 10 seconds. Clicking the tray icon
 * shows the window. Closing it only hides it unless CloseNow is set, either by confirming Exit in
 * the tray menu or by Shift-clicking Refresh.
 */
using CrtImplementationDetails;
using std;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalviRa
{
	public partial class WelvaVex : Form
	{
		private DataGridView ConnectGrid;

		private Button UpdateBtn;

		private TextBox StatusText;

		private System.Windows.Forms.NotifyIcon WelvaVexNotify;

		private System.Windows.Forms.Timer PumpTimer;

		private System.Windows.Forms.Timer HideTimer;

		private System.Windows.Forms.Timer EquipTimer;

		private System.Windows.Forms.ContextMenuStrip TrayContextMenu;

		private System.Windows.Forms.ToolStripMenuItem ExitItem;

		private System.Windows.Forms.DataGridViewTextBoxColumn Site;

		private System.Windows.Forms.DataGridViewTextBoxColumn Description;

		private System.Windows.Forms.DataGridViewTextBoxColumn SymPROSN;

		private System.Windows.Forms.DataGridViewTextBoxColumn SymPROFW;

		private System.Windows.Forms.DataGridViewTextBoxColumn iPackSN;

		private System.Windows.Forms.DataGridViewTextBoxColumn iPackFW;

		private System.Windows.Forms.DataGridViewTextBoxColumn Client;

		private System.Windows.Forms.DataGridViewTextBoxColumn Type;

		private System.Windows.Forms.DataGridViewTextBoxColumn ID;

		private System.Windows.Forms.DataGridViewTextBoxColumn Device;

		private System.Windows.Forms.DataGridViewTextBoxColumn Battery;

		private IContainer components;

		/// <summary>
		/// When false, OnFormClosing cancels the close and only hides the window.
		/// </summary>
		protected bool CloseNow;

		protected IntPtr MsgWnd;

		public WelvaVex()
		{
			bool flag = false;
			// If InitializeComponent throws, flag stays false and the half-built form is disposed
			// before the exception propagates.
			try
			{
				this.InitializeComponent();
				this.CloseNow = false;
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					base.Dispose(true);
				}
			}
		}

		private void DisposeComponents()
		{
			// Mono's NotifyIcon(IContainer) does not join the container: disposed here so the tray
			// icon goes with the form.
			this.WelvaVexNotify.Dispose();
			IContainer container = this.components;
			if (container != null)
			{
				container.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			DataGridViewColumn[] array = new DataGridViewColumn[11];
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			System.Windows.Forms.ToolStripItem[] array2 = new System.Windows.Forms.ToolStripItem[1];
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WelvaVex));
			this.ConnectGrid = new DataGridView();
			this.UpdateBtn = new Button();
			this.StatusText = new TextBox();
			this.WelvaVexNotify = new System.Windows.Forms.NotifyIcon(this.components);
			this.TrayContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ExitItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PumpTimer = new System.Windows.Forms.Timer(this.components);
			this.HideTimer = new System.Windows.Forms.Timer(this.components);
			this.EquipTimer = new System.Windows.Forms.Timer(this.components);
			this.Site = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SymPROSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.SymPROFW = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.iPackSN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.iPackFW = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Client = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Device = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Battery = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((ISupportInitialize)this.ConnectGrid).BeginInit();
			this.TrayContextMenu.SuspendLayout();
			base.SuspendLayout();
			this.ConnectGrid.AllowUserToAddRows = false;
			this.ConnectGrid.AllowUserToDeleteRows = false;
			this.ConnectGrid.AllowUserToOrderColumns = true;
			this.ConnectGrid.AllowUserToResizeRows = false;
			this.ConnectGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.ConnectGrid.BackgroundColor = SystemColors.Window;
			this.ConnectGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			array[0] = this.Site;
			array[1] = this.Description;
			array[2] = this.SymPROSN;
			array[3] = this.SymPROFW;
			array[4] = this.iPackSN;
			array[5] = this.iPackFW;
			array[6] = this.Client;
			array[7] = this.Type;
			array[8] = this.ID;
			array[9] = this.Device;
			array[10] = this.Battery;
			this.ConnectGrid.Columns.AddRange(array);
			this.ConnectGrid.Location = new Point(12, 9);
			this.ConnectGrid.Margin = new Padding(2, 5, 2, 5);
			this.ConnectGrid.MultiSelect = false;
			this.ConnectGrid.Name = "ConnectGrid";
			this.ConnectGrid.ReadOnly = true;
			this.ConnectGrid.RowHeadersVisible = false;
			dataGridViewCellStyle.SelectionBackColor = Color.White;
			dataGridViewCellStyle.SelectionForeColor = Color.Black;
			this.ConnectGrid.RowsDefaultCellStyle = dataGridViewCellStyle;
			this.ConnectGrid.ScrollBars = ScrollBars.Vertical;
			this.ConnectGrid.Size = new Size(889, 163);
			this.ConnectGrid.TabIndex = 4;
			this.ConnectGrid.TabStop = false;
			this.UpdateBtn.Location = new Point(12, 187);
			this.UpdateBtn.Margin = new Padding(2, 5, 2, 5);
			this.UpdateBtn.Name = "UpdateBtn";
			this.UpdateBtn.Size = new Size(60, 23);
			this.UpdateBtn.TabIndex = 5;
			this.UpdateBtn.Text = "&Refresh";
			this.UpdateBtn.UseVisualStyleBackColor = true;
			this.UpdateBtn.Click += this.UpdateBtn_Click;
			this.StatusText.Location = new Point(2, 219);
			this.StatusText.Margin = new Padding(2, 5, 2, 5);
			this.StatusText.Name = "StatusText";
			this.StatusText.ReadOnly = true;
			this.StatusText.Size = new Size(908, 20);
			this.StatusText.TabIndex = 6;
			this.StatusText.TabStop = false;
			this.WelvaVexNotify.BalloonTipIcon = ToolTipIcon.Info;
			this.WelvaVexNotify.BalloonTipText = "MetLink Monitor";
			this.WelvaVexNotify.BalloonTipTitle = "Renewable BELMETO Systems";
			this.WelvaVexNotify.ContextMenuStrip = this.TrayContextMenu;
			this.WelvaVexNotify.Icon = (Icon)componentResourceManager.GetObject("WelvaVexNotify.Icon");
			this.WelvaVexNotify.Text = "Renewable BELMETO Systems MetLink Monitor";
			this.WelvaVexNotify.Visible = true;
			this.WelvaVexNotify.Click += this.WelvaVexNotify_Click;
			array2[0] = this.ExitItem;
			this.TrayContextMenu.Items.AddRange(array2);
			this.TrayContextMenu.Name = "TrayContextMenu";
			this.TrayContextMenu.Size = new Size(93, 26);
			this.ExitItem.Name = "ExitItem";
			this.ExitItem.Size = new Size(92, 22);
			this.ExitItem.Text = "Exit";
			this.ExitItem.Click += this.ExitItem_Click;
			this.PumpTimer.Interval = 10000;
			this.PumpTimer.Tick += this.PumpTimer_Tick;
			this.HideTimer.Enabled = true;
			this.HideTimer.Interval = 1;
			this.HideTimer.Tick += this.HideTimer_Tick;
			this.EquipTimer.Enabled = true;
			this.EquipTimer.Interval = 5000;
			this.EquipTimer.Tick += this.EquipTimer_Tick;
			this.Site.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.Site.FillWeight = 12f;
			this.Site.HeaderText = "Site Number";
			this.Site.Name = "Site";
			this.Site.ReadOnly = true;
			this.Site.Width = 90;
			this.Description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.Description.FillWeight = 70f;
			this.Description.HeaderText = "Site Description";
			this.Description.Name = "Description";
			this.Description.ReadOnly = true;
			this.SymPROSN.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.SymPROSN.FillWeight = 45f;
			this.SymPROSN.HeaderText = "SymPRO SN";
			this.SymPROSN.Name = "SymPROSN";
			this.SymPROSN.ReadOnly = true;
			this.SymPROFW.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.SymPROFW.FillWeight = 45f;
			this.SymPROFW.HeaderText = "SymPRO FW";
			this.SymPROFW.Name = "SymPROFW";
			this.SymPROFW.ReadOnly = true;
			this.iPackSN.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.iPackSN.FillWeight = 45f;
			this.iPackSN.HeaderText = "iPack SN";
			this.iPackSN.Name = "iPackSN";
			this.iPackSN.ReadOnly = true;
			this.iPackFW.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.iPackFW.FillWeight = 45f;
			this.iPackFW.HeaderText = "iPack FW";
			this.iPackFW.Name = "iPackFW";
			this.iPackFW.ReadOnly = true;
			this.Client.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.Client.HeaderText = "Connection";
			this.Client.Name = "Client";
			this.Client.ReadOnly = true;
			this.Type.FillWeight = 1f;
			this.Type.HeaderText = "Type";
			this.Type.Name = "Type";
			this.Type.ReadOnly = true;
			this.Type.Visible = false;
			this.ID.FillWeight = 1f;
			this.ID.HeaderText = "ID";
			this.ID.Name = "ID";
			this.ID.ReadOnly = true;
			this.ID.Visible = false;
			this.Device.FillWeight = 1f;
			this.Device.HeaderText = "Device";
			this.Device.Name = "Device";
			this.Device.ReadOnly = true;
			this.Device.Visible = false;
			this.Battery.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.Battery.FillWeight = 20f;
			this.Battery.HeaderText = "Battery";
			this.Battery.Name = "Battery";
			this.Battery.ReadOnly = true;
			this.Battery.Width = 67;
			base.AcceptButton = this.UpdateBtn;
			base.AutoScaleDimensions = new SizeF(6f, 14f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(912, 247);
			base.Controls.Add(this.StatusText);
			base.Controls.Add(this.UpdateBtn);
			base.Controls.Add(this.ConnectGrid);
			base.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.Margin = new Padding(2, 5, 2, 5);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "WelvaVex";
			base.Opacity = 0.0;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Renewable BELMETO Systems MetLink Monitor";
			base.Load += this.WelvaVex_Load;
			base.SizeChanged += this.WelvaVex_SizeChanged;
			base.Resize += this.WelvaVex_Resize;
			((ISupportInitialize)this.ConnectGrid).EndInit();
			this.TrayContextMenu.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void WelvaVexNotify_Click(object sender, EventArgs e)
		{
			// Mono raises Click with plain EventArgs (no button), taken as a left click.
			if (!(e is MouseEventArgs) || ((MouseEventArgs)e).Button.Equals(MouseButtons.Left))
			{
				base.Visible = true;
				// Setting TopMost briefly and then clearing it brings the window to the front
				// without keeping it above other windows.
				base.TopMost = true;
				base.Update();
				base.TopMost = false;
			}
		}

		private void WelvaVex_SizeChanged(object sender, EventArgs e)
		{
			// Layout follows the form size; for example, a height of 300 gives a grid height of
			// 182, a button top of 182 + 9 + 10 = 201 and a status top of 201 + 23 + 10 = 234.
			this.StatusText.Width = base.Width - 28;
			this.ConnectGrid.Width = base.Width - 40;
			this.ConnectGrid.Height = base.Height - 118;
			this.UpdateBtn.Top = this.ConnectGrid.Height + this.ConnectGrid.Top + 10;
			this.StatusText.Top = this.UpdateBtn.Height + this.UpdateBtn.Top + 10;
		}

		private void HideTimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the one-shot setup runs only once.
			this.HideTimer.Enabled = false;
			base.Visible = false;
			base.Opacity = 100.0;
			this.ListUpdateAll(68);
			this.UpdateBtn.Focus();
			this.PumpTimer.Enabled = true;
		}

		private ErrorCodeT ListDelConnection(byte Type, uint ConnectId)
		{
			// Scans rows for the first one whose ID column, cell 8, holds ConnectId, and removes
			// only that row. It returns success whether or not a match was found.
			int i = 0;
			if (0 < this.ConnectGrid.Rows.Count)
			{
				while (i < this.ConnectGrid.Rows.Count)
				{
					if ((uint)this.ConnectGrid.Rows[i].Cells[8].Value == ConnectId)
					{
						this.ConnectGrid.Rows.Remove(this.ConnectGrid.Rows[i]);
						break;
					}
					i++;
				}
			}
			return ErrorCodeT.ErrCon_Success;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!this.CloseNow)
			{
				e.Cancel = true;
				base.Visible = false;
			}
		}

		private void UpdateBtn_Click(object sender, EventArgs e)
		{
			// Shift-click arms CloseNow without refreshing, so the next close request really
			// closes the form.
			if ((ModifierKeys & Keys.Shift) != Keys.None)
			{
				this.CloseNow = true;
				return;
			}
			this.CloseNow = false;
			// The button is disabled while the list refreshes so that repeated clicks cannot start
			// a second refresh.
			this.UpdateBtn.Enabled = false;
			this.ListUpdateAll(68);
			this.UpdateBtn.Enabled = true;
			this.UpdateBtn.Focus();
		}

		private void PumpTimer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped during the pump call so that ticks cannot overlap and restarted
			// afterwards.
			this.PumpTimer.Enabled = false;
			Module1.nrgcom_Pump(0, 0u, 0u);
			this.PumpTimer.Enabled = true;
		}

		private void WelvaVex_Resize(object sender, EventArgs e)
		{
			this.StatusText.Width = base.Width - 10;
		}

		private void ExitItem_Click(object sender, EventArgs e)
		{
			Module1.MessageBeep(48u);
			// The default button is No, so pressing Enter keeps the monitor running.
			if (MessageBox.Show("Warning: the Renewable BELMETO Systems MetLink Monitor must be running in order for any connections to and from SymphoniePRO data loggers and iPacks to operate. Closing this program will break any existing connections and prevent future connections from being detected.\r\n\r\nAre you sure you want to close the monitor?", "Renewable BELMETO Systems MetLink Monitor", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				this.CloseNow = true;
				base.Close();
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// base.Dispose runs in finally so the form is released even if disposing
					// components throws.
					this.DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
