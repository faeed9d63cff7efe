/*
 * Runs a proxy server request on a background thread and shows its progress in a small strip.
 * While it runs, a timer cycles hand images every 200 ms beside a connecting label. Once a total
 * size arrives through delegateSetTotalSize, the label gives way to a progress bar that
 * delegateSetSizeDownloaded advances. The worker ends by marshalling ThreadFinished to the UI
 * thread, which raises ProxyRequestCompleted and stops the timer. Process-type controls start
 * their thread in the constructor; DownloadFile-type controls need RemoteFile and LocalFile set
 * and then StartThread called by the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using RalleNix.Miscellaneous;

namespace RalleNix.Server
{

    public class ProxyServerProgressControl : System.Windows.Forms.UserControl
    {
        public enum ProxyTypes
        {
            Process,
            DownloadFile,
        }

		public string RemoteFile = String.Empty;
		public string LocalFile = String.Empty;
    	public ProxyTypes ProxyType = ProxyTypes.DownloadFile;
		public string LabelConnectingText = String.Empty;
		public bool ParentVisible = true;

		/// <summary>
		/// Off-screen buffer that OnPaint draws into and then copies to the screen; OnResize
		/// rebuilds it whenever the client size changes.
		/// </summary>
		protected DBGraphics memGraphics = new DBGraphics();
		/// <summary>
		/// Client size the buffer was last built for; it starts empty, so the first non-empty
		/// resize builds the buffer.
		/// </summary>
		protected Size thisSize = new Size(0,0);

        /// <summary>
        /// Passed to ProxyServer.Process when the control runs a Process request.
        /// </summary>
        protected bool CheckDailyMonthly = true;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ImageList imageAnimatedHand;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labelConnecting;

		public event ProxyRequestCompleted ProxyRequestCompleted;
		
		public virtual void OnProxyRequestCompleted()
		{
			if (ProxyRequestCompleted != null)
				ProxyRequestCompleted(this);
		}

        /// <summary>
        /// Chains to a Process-type control with the daily/monthly check on, so the thread is
        /// already started, and the main constructor measured the default label text before this
        /// text is set.
        /// </summary>
        public ProxyServerProgressControl(ProxyServerBase proxyServer, string labelConnectingText)
            : this(proxyServer, true)
        {
            this.labelConnecting.Text = labelConnectingText;
        }

        public ProxyServerProgressControl(ProxyServerBase proxyServer)
            : this( proxyServer, true )
        {
        }
      
    	public ProxyServerProgressControl(ProxyServerBase proxyServer, bool checkDailyMonthly)
            : this( proxyServer, checkDailyMonthly, ProxyTypes.Process )
        {
        }
      
        /// <summary>
        /// Shrinks the control to fit the taller of the progress bar height (at least 16) plus 4
        /// and the label text height plus a third. Example: a 10-high bar gives 16+4=20, and
        /// 15-pixel text gives 20 too, so the 27-high control shrinks to 20 and both children are
        /// centred again.
        /// </summary>
        public ProxyServerProgressControl(ProxyServerBase proxyServer, bool checkDailyMonthly, ProxyTypes type)
        {
            InitializeComponent();

    		const int PROGRESS_HEIGHT = 16;

			int height = PROGRESS_HEIGHT;
			if (this.progressBar1.Size.Height > height) 
				height = this.progressBar1.Size.Height;
			height += 4;

			// A temporary control provides a Graphics to measure the label text with.
			using (Control drawArea = new Control())
			{
				using (Graphics g = drawArea.CreateGraphics())
				{
					SizeF size = g.MeasureString(this.labelConnecting.Text, this.labelConnecting.Font);
					if (size.Height < this.labelConnecting.Size.Height)
						this.labelConnecting.Size = new Size(this.labelConnecting.Size.Width, (int)size.Height);

    				int lblConnectingHeight = (int)(size.Height * (4f / 3));
    				if (lblConnectingHeight > height)
    					height = lblConnectingHeight;

    				g.Dispose();
				}
			}

    		if (height < Size.Height)
    		{
    			this.Size = new Size(this.Size.Width, height);
    			this.labelConnecting.Location = new Point(this.labelConnecting.Location.X, (this.Size.Height - this.labelConnecting.Size.Height)/2 + 1);
    			this.progressBar1.Location = new Point(this.progressBar1.Location.X, (this.Size.Height - this.progressBar1.Size.Height)/2);
    		}

            this.labelConnecting.Visible = true;
            this.progressBar1.Visible = false;

    		this.CheckDailyMonthly = checkDailyMonthly;
    		this.ProxyType = type;

            // Frames are loaded by resource name; the first is shown at once and ndxAnimation
            // moves to 1, so the first tick shows the next frame.
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_0.png"));
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_1.png"));
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_2.png"));
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_3.png"));
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_4.png"));
            this.imageAnimatedHand.Images.Add(Utility.LoadImage("ExpressResources.Shared.aHand_5.png"));
            imgHand = this.imageAnimatedHand.Images[ndxAnimation];
            ndxAnimation++;

            // Delegate instances are made once so other threads can pass them to Invoke.
            delegateThreadFinished = new DelegateThreadFinished(ThreadFinished);
            delegateSetTotalSize = new DelegateSetTotalSize(SetTotalSize);
            delegateSetSizeDownloaded = new DelegateSetSizeDownloaded(SetSizeDownloaded);

            ProxyServer = proxyServer;
            // Gives the proxy server a reference to this control.
            ProxyServer.form = this;
            this.progressBar1.Minimum = 0;             
			
            this.Update();

            // DownloadFile controls wait for the owner to set the file names and call StartThread.
            if (type == ProxyTypes.Process)
                StartThread();
        }

        int ndxAnimation;

        /// <summary>
        /// A background thread, so an unfinished request does not keep the process running on exit.
        /// </summary>
        public void StartThread()
        {
            workerThread = new Thread(new ThreadStart(this.Process));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Watchdog callback: aborting raises ThreadAbortException in Process, whose finally block
        /// still runs and reports completion.
        /// </summary>
        public void KillThread(Object o)
        {
            if (workerThread != null)
            {
                try
                {
                    workerThread.Abort();
                }
                catch {}
            }
        }

        /// <summary>
        /// Asks the proxy server to stop; the worker's finally block reports completion once its
        /// request returns.
        /// </summary>
        public void CancelRequest()
        {
            if (ProxyServer != null)
                ProxyServer.Cancel();
        }

        public DelegateThreadFinished delegateThreadFinished;
        public DelegateSetTotalSize delegateSetTotalSize;
        public DelegateSetSizeDownloaded delegateSetSizeDownloaded;

		Image imgHand;

        /// <summary>
        /// Runs on the UI thread through delegateSetTotalSize; it swaps the connecting label for
        /// the bar and uses the total size as its maximum.
        /// </summary>
        void SetTotalSize(int totalSize)
        {
            labelConnecting.Visible = false;
            this.progressBar1.Visible = true;
            this.progressBar1.Maximum = totalSize;
        }

        /// <summary>
        /// The value must lie between 0 and the Maximum set by SetTotalSize, or ProgressBar throws.
        /// </summary>
        void SetSizeDownloaded(int sizeDownloaded)
        {
            this.progressBar1.Value = sizeDownloaded;
        }

        /// <summary>
        /// Runs on the UI thread; completion handlers run before the timer is stopped.
        /// </summary>
        void ThreadFinished()
        {
            OnProxyRequestCompleted();
            timer1.Enabled = false;
            timer1.Dispose();
        }

        public ProxyServerBase ProxyServer;

        Thread workerThread; //This will be the thread for loading the items 
        // in the background.
        void Process()
        {
            // Declared outside the try so the finally block can stop it whether or not it was
            // created.
            System.Threading.Timer threadKiller = null;

            try
            {
                if (ProxyServer != null)
                {
                    // Device sleep is kept off while the request runs and is allowed again in the
                    // finally block.
                    Utility.AllowDeviceSleep(false);
                    TimerCallback killRequest = new TimerCallback(KillThread);
                    // Fires once, after 600000 ms, and aborts this thread if the request is still
                    // running.
                    threadKiller = new System.Threading.Timer(killRequest, null, 600000, Timeout.Infinite);

                    if (ProxyType == ProxyTypes.Process)
                    {
                        ProxyServer.Process(CheckDailyMonthly);
                    }
                    else if (ProxyType == ProxyTypes.DownloadFile)
                    {
                        // A DownloadFile control with an empty file name does nothing and goes
                        // straight to completion.
                        if ((RemoteFile.Length > 0) && (LocalFile.Length > 0))
                        {
                            ProxyServer.DownloadFile(RemoteFile, LocalFile);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (System.ObjectDisposedException)
            {
            }
            finally
            {
                if (threadKiller != null)
                {
                    // Stopped before disposal, so the watchdog cannot fire during the completion
                    // step.
                    threadKiller.Change(Timeout.Infinite, Timeout.Infinite);
                    threadKiller.Dispose();
                }
                
				// The completion is marshalled to the UI thread. Because it is in finally, it
				// fires after cancel or abort too. A control disposed meanwhile gets no completion.
				try
				{
					this.Invoke(this.delegateThreadFinished);
				}
				catch (System.ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
				}
				Utility.AllowDeviceSleep(true);
            }
        }

    	/// <summary>
    	/// Disposes the frame shown so far, takes the next one, wraps to 0 after the last, then
    	/// repaints.
    	/// </summary>
    	private void timer1_Tick(object sender, System.EventArgs e)
    	{
            if (imgHand != null)
                imgHand.Dispose();
            imgHand = imageAnimatedHand.Images[ndxAnimation];
            ndxAnimation++;
            if (ndxAnimation >= imageAnimatedHand.Images.Count)
                ndxAnimation = 0;
			Invalidate();
    	}

		#region Paint...

		/// <summary>
		/// Rebuilds the double buffer only for a non-empty client area whose size has changed.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			Rectangle rc = ClientRectangle;

			if (!rc.IsEmpty)
			{
				if (!thisSize.Equals(ClientRectangle.Size))
				{
					Graphics g = CreateGraphics();
					this.memGraphics.CreateDoubleBuffer(g, ClientRectangle.Width, ClientRectangle.Height);
					thisSize = ClientRectangle.Size;
					g.Dispose();
				}
			}
			base.OnResize(e);
		}

		/// <summary>
		/// Skipped because OnPaint fills the whole area in the buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// ignore background
		}

		/// <summary>
		/// Fills the buffer white, draws the current hand frame 5 pixels from the right edge and
		/// centred vertically, adds a separator line near the top, then copies the buffer to the
		/// screen. Any error while painting is swallowed.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Graphics g = this.memGraphics.g;
				g.FillRectangle(Constants.WhiteBrush, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height );

				if( imgHand != null )
				{
					int x = this.ClientRectangle.Right - 5 - imgHand.Width;
					int y = this.ClientRectangle.Top + (this.ClientRectangle.Height/2 - imgHand.Height/2);
					g.DrawImage( imgHand, x, y );
				}

				g.DrawLine(RalleNix.Miscellaneous.Constants.SeparatorLinePen, 0, 1, this.ClientRectangle.Right, 1);

				this.memGraphics.Render( e.Graphics );
			}
			catch
			{
				// eat it
			}
		}

		#endregion

		#region Dispose...

		/// <summary>
		/// The buffer is released even when disposing is false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (memGraphics != null)
			{
				memGraphics.Dispose();
				memGraphics = null;
			}

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is no component of the container: a completion handler may dispose this
            // control and open a dialog before ThreadFinished stops it, so it stops here too.
            timer1.Dispose();
            imageAnimatedHand.Dispose();
            base.Dispose(disposing);
        }

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.imageAnimatedHand = new System.Windows.Forms.ImageList();
			this.timer1 = new System.Windows.Forms.Timer();
			this.labelConnecting = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(4, 8);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(202, 10);
			// 
			// imageAnimatedHand
			// 
			this.imageAnimatedHand.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// labelConnecting
			// 
			this.labelConnecting.ForeColor = System.Drawing.Color.FromArgb(0, 173, 168);
			this.labelConnecting.Location = new System.Drawing.Point(4, 7);
			this.labelConnecting.Name = "labelConnecting";
			this.labelConnecting.Size = new System.Drawing.Size(186, 20);
			this.labelConnecting.Text = "Connecting ...";
			// 
			// ProxyServerProgressControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.labelConnecting);
			this.Controls.Add(this.progressBar1);
			this.Name = "ProxyServerProgressControl";
			this.Size = new System.Drawing.Size(236, 27);
			this.ResumeLayout(false);
		}

		#endregion

	}
}
