using System.Collections.Generic;
using System.Windows.Forms;

using RalleNix.Data;
using RalleNix.Handler_Support;

namespace RalleNix.Controls
{
	/// <summary>
	/// The Channels page of the Express settings: one row with a check box for each registered
	/// channel that has content to fetch, ticked when Update all fetches it. Choosing a row toggles
	/// its tick; ApplyChanges writes the ticks back to the channels.
	/// </summary>
	public class ExpressSettingsChannels : System.Windows.Forms.UserControl
	{
		public RenderedListControl rlChannels;

		protected CheckListHandler handler = new CheckListHandler();
		/// <summary>
		/// The channel shown in each row, in row order.
		/// </summary>
		protected List<RegisteredPlugin> Channels = new List<RegisteredPlugin>();

		private System.ComponentModel.IContainer components = null;

		public ExpressSettingsChannels()
		{
			InitializeComponent();

			foreach (RegisteredPlugin plugin in ExpressSettings.Plugins)
			{
				if (plugin.Updatable)
				{
					Channels.Add(plugin);
					handler.Items.Add(plugin.Shortdesc);
					handler.CheckStateItems.Add(plugin.Update);
				}
			}

			rlChannels.SupportRenderedListHandler = handler;
			rlChannels.ListItemSelected += new ListItemSelected(rlChannels_ListItemSelected);
		}

		/// <summary>
		/// Keeps the choices made on this page; nothing changes until this is called.
		/// </summary>
		public void ApplyChanges()
		{
			for (int i = 0; i < Channels.Count; i++)
			{
				Channels[i].Update = handler.CheckStateItems[i];
			}
		}

		private void rlChannels_ListItemSelected(object sender, RenderedListEventArgs e)
		{
			handler.ToggleItemCheck(e.SelectedIndex);
			rlChannels.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.rlChannels = new RenderedListControl();
			this.SuspendLayout();
			// 
			// rlChannels
			// 
			this.rlChannels.Dock = DockStyle.Fill;
			this.rlChannels.Location = new System.Drawing.Point(0, 0);
			this.rlChannels.Name = "rlChannels";
			this.rlChannels.Size = new System.Drawing.Size(173, 186);
			this.rlChannels.TabIndex = 0;
			// 
			// ExpressSettingsChannels
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.rlChannels);
			this.Name = "ExpressSettingsChannels";
			this.Size = new System.Drawing.Size(173, 186);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
