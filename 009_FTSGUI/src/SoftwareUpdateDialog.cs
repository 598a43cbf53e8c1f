 /*
  * Offers an update from oldVersion to newVersion and lets the user download either the change log
  * or the installer through the shared FileDownloader. The downloader reports back through the
  * IDownloadProgressReceiver methods on this form. Callers must set the version strings,
  * m_downloader and both URLs before showing the dialog, because Load and the button handlers read
  * them. m_curFileDownloaded records which file was requested, so OnDownloadComplete knows whether
  * to open it or run it and exit. Closing during a download asks whether to cancel it.
  */
 using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using FTSCommon;


namespace FTSGUI
{
	/// <summary>
	/// The form never fills its public fields itself, so every caller assigns them before the
	/// dialog is shown.
	/// </summary>
	class SoftwareUpdateDialog: Form, IDownloadProgressReceiver
	{
		public String oldVersion;
		public String newVersion;
		
		/// <summary>
		/// The button handlers call DoDownload on it and FormClosing calls IsDownloading on it, so
		/// it must be non-null before any click or close.
		/// </summary>
		public FileDownloader m_downloader;
		public String m_changeLogURL;
		public String m_updateURL;
		/// <summary>
		/// 0 means no request is pending, 1 the change log and 2 the installer; the button handlers
		/// set it before DoDownload, and it is reset to 0 after each completion.
		/// </summary>
		private int m_curFileDownloaded;

		public SoftwareUpdateDialog()
		{
			InitializeComponent();
			m_curFileDownloaded = 0;
		}

		#region IDownloadProgressReceiver methods
		/// <summary>
		/// Picks the unit from the total size: above 1 MiB it shows MB, above 1 KiB it shows KB,
		/// otherwise bytes. The shifts are integer, so 3,670,016 of 5,767,168 bytes shows as 3.00
		/// MB of 5.00 MB.
		/// </summary>
		public virtual void OnUpdateProgress(double percentProgress, DownloadProgress progress)
		{
			long total = progress.totalFileSize_Bytes;
			// convert to MB
			if (total > 1048576L)
			{
				label_downloadProgress.Text = String.Format("Downloading {0:F2} MB of {1:F2} MB",
					(double)(progress.bytesDownloaded >> 20), (double)(total >> 20));
			}
			else if (total > 1024L)
			{
				label_downloadProgress.Text = String.Format("Downloading {0:F2} KB of {1:F2} KB",
					(double)(progress.bytesDownloaded >> 10), (double)(total >> 10));
			}
			else
			{
				label_downloadProgress.Text = String.Format("Downloading {0:F2} bytes of {1:F2} bytes",
					(double)progress.bytesDownloaded, (double)total);
			}

			label_percentDownloaded.Text = String.Format("{0:F2} %", percentProgress);
			// The cast truncates the percentage, so 42.7 sets the bar to 42.
			progressBar_download.Value = (int)percentProgress;
		}

		/// <summary>
		/// Dispatches on m_curFileDownloaded; any other value, such as 0, does nothing except the
		/// reset below.
		/// </summary>
		public virtual void OnDownloadComplete(String localFileName)
		{
			switch (m_curFileDownloaded)
			{
				// For the change log the controls are restored first so the user can act again,
				// then the file is opened with its associated program.
				case 1:
					ShowProgressControls(false);
					try
					{
						Process.Start(localFileName);
					}
					catch (Exception ex0)
					{
						MessageBox.Show(String.Format("Failed to open downloaded ChangeLog, please try to open the following file manually {0:S}. " +
						"Error Message retrieved was {1:S}", localFileName, ex0.Message), "Sorry!", MessageBoxButtons.OK);
					}
					break;
				case 2:
					try
					{
						// execute the installer
						Process.Start(localFileName);
						// Reached only if Process.Start did not throw; on failure the application
						// keeps running and shows the file path instead.
						Module1.ExitProcess(0);
					}
					catch (Exception ex1)
					{
						MessageBox.Show(String.Format("Failed to start downloaded installer, please try to start the following file manually {0:S}. " +
						"Error Message retrieved was {1:S}", localFileName, ex1.Message), "Sorry!", MessageBoxButtons.OK);
					}
					break;
			}

			m_curFileDownloaded = 0;
		}
		#endregion IDownloadProgressReceiver methods


		#region Form Control Event Handlers
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareUpdateDialog));
			this.lbl_updateExclamation = new System.Windows.Forms.Label();
			this.btn_viewChangeLog = new System.Windows.Forms.Button();
			this.btn_postpone = new System.Windows.Forms.Button();
			this.btn_update = new System.Windows.Forms.Button();
			this.label_info1 = new System.Windows.Forms.Label();
			this.label_info2 = new System.Windows.Forms.Label();
			this.label_versionComparison = new System.Windows.Forms.Label();
			this.lbl_Logo = new System.Windows.Forms.Label();
			this.progressBar_download = new System.Windows.Forms.ProgressBar();
			this.label_percentDownloaded = new System.Windows.Forms.Label();
			this.label_downloadProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbl_updateExclamation
			// 
			this.lbl_updateExclamation.AutoSize = true;
			this.lbl_updateExclamation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, 
				System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_updateExclamation.Location = new System.Drawing.Point(56, 74);
			this.lbl_updateExclamation.Name = "lbl_updateExclamation";
			this.lbl_updateExclamation.Size = new System.Drawing.Size(356, 16);
			this.lbl_updateExclamation.TabIndex = 0;
			this.lbl_updateExclamation.Text = "A new version of Thorlabs OSA Software is Available";
			// 
			// btn_viewChangeLog
			// 
			this.btn_viewChangeLog.Location = new System.Drawing.Point(12, 286);
			this.btn_viewChangeLog.Name = "btn_viewChangeLog";
			this.btn_viewChangeLog.Size = new System.Drawing.Size(91, 34);
			this.btn_viewChangeLog.TabIndex = 1;
			this.btn_viewChangeLog.Text = "What\'s New?";
			this.btn_viewChangeLog.UseVisualStyleBackColor = true;
			this.btn_viewChangeLog.Click += new System.EventHandler(this.btn_viewChangeLog_Click);
			// 
			// btn_postpone
			// 
			this.btn_postpone.Location = new System.Drawing.Point(367, 286);
			this.btn_postpone.Name = "btn_postpone";
			this.btn_postpone.Size = new System.Drawing.Size(91, 34);
			this.btn_postpone.TabIndex = 2;
			this.btn_postpone.Text = "Later";
			this.btn_postpone.UseVisualStyleBackColor = true;
			this.btn_postpone.Click += new System.EventHandler(this.btn_postpone_Click);
			// 
			// btn_update
			// 
			this.btn_update.Location = new System.Drawing.Point(464, 286);
			this.btn_update.Name = "btn_update";
			this.btn_update.Size = new System.Drawing.Size(91, 34);
			this.btn_update.TabIndex = 3;
			this.btn_update.Text = "Update";
			this.btn_update.UseVisualStyleBackColor = true;
			this.btn_update.Click += new System.EventHandler(this.btn_update_Click);
			// 
			// label_info1
			// 
			this.label_info1.AutoSize = true;
			this.label_info1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, 
				System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_info1.Location = new System.Drawing.Point(56, 101);
			this.label_info1.Name = "label_info1";
			this.label_info1.Size = new System.Drawing.Size(201, 16);
			this.label_info1.TabIndex = 4;
			this.label_info1.Text = "There is a new version available";
			// 
			// label_info2
			// 
			this.label_info2.AutoSize = true;
			this.label_info2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, 
				System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_info2.Location = new System.Drawing.Point(56, 128);
			this.label_info2.Name = "label_info2";
			this.label_info2.Size = new System.Drawing.Size(486, 16);
			this.label_info2.TabIndex = 5;
			this.label_info2.Text = "Would you like to update the current version (requires relaunching Thorlabs OSA)" +
			"";
			// 
			// label_versionComparison
			// 
			this.label_versionComparison.AutoSize = true;
			this.label_versionComparison.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, 
				System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_versionComparison.Location = new System.Drawing.Point(56, 158);
			this.label_versionComparison.Name = "label_versionComparison";
			this.label_versionComparison.Size = new System.Drawing.Size(162, 16);
			this.label_versionComparison.TabIndex = 6;
			this.label_versionComparison.Text = "comparing the versions ... ";
			// 
			// lbl_Logo
			// 
			this.lbl_Logo.Image = ((System.Drawing.Image)(resources.GetObject("lbl_Logo.Image")));
			this.lbl_Logo.Location = new System.Drawing.Point(59, 18);
			this.lbl_Logo.Name = "lbl_Logo";
			this.lbl_Logo.Size = new System.Drawing.Size(132, 47);
			this.lbl_Logo.TabIndex = 7;
			// 
			// progressBar_download
			// 
			this.progressBar_download.Location = new System.Drawing.Point(59, 195);
			this.progressBar_download.Name = "progressBar_download";
			this.progressBar_download.Size = new System.Drawing.Size(353, 29);
			this.progressBar_download.TabIndex = 8;
			// 
			// label_percentDownloaded
			// 
			this.label_percentDownloaded.AutoSize = true;
			this.label_percentDownloaded.Location = new System.Drawing.Point(418, 203);
			this.label_percentDownloaded.Name = "label_percentDownloaded";
			this.label_percentDownloaded.Size = new System.Drawing.Size(24, 13);
			this.label_percentDownloaded.TabIndex = 9;
			this.label_percentDownloaded.Text = "0 %";
			// 
			// label_downloadProgress
			// 
			this.label_downloadProgress.AutoSize = true;
			this.label_downloadProgress.Location = new System.Drawing.Point(59, 231);
			this.label_downloadProgress.Name = "label_downloadProgress";
			this.label_downloadProgress.Size = new System.Drawing.Size(167, 13);
			this.label_downloadProgress.TabIndex = 10;
			this.label_downloadProgress.Text = "Downloading 0.00 MB of 0.00 MB";
			// 
			// SoftwareUpdateDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(567, 332);
			this.Controls.Add(this.label_downloadProgress);
			this.Controls.Add(this.label_percentDownloaded);
			this.Controls.Add(this.progressBar_download);
			this.Controls.Add(this.lbl_Logo);
			this.Controls.Add(this.label_versionComparison);
			this.Controls.Add(this.label_info2);
			this.Controls.Add(this.label_info1);
			this.Controls.Add(this.btn_update);
			this.Controls.Add(this.btn_postpone);
			this.Controls.Add(this.btn_viewChangeLog);
			this.Controls.Add(this.lbl_updateExclamation);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "SoftwareUpdateDialog";
			this.Text = "Update Thorlabs OSA Software";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SoftwareUpdateDialog_FormClosing);
			this.Load += new System.EventHandler(this.SoftwareUpdateNotificationDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void btn_viewChangeLog_Click(object sender, EventArgs e)
		{
			// Disables the buttons before starting, so a second click cannot overwrite
			// m_curFileDownloaded while a download runs.
			ShowProgressControls(true);
			m_curFileDownloaded = 1;
			m_downloader.DoDownload(m_changeLogURL, this);
		}
		private void btn_postpone_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		private void btn_update_Click(object sender, EventArgs e)
		{
			ShowProgressControls(true);
			m_curFileDownloaded = 2;
			m_downloader.DoDownload(m_updateURL, this);
		}

		/// <summary>
		/// Fills in the version text and hides the progress controls until a download starts.
		/// </summary>
		private void SoftwareUpdateNotificationDialog_Load(object sender, EventArgs e)
		{
			this.label_versionComparison.Text = String.Format("Current Version:    {0:S}\r\nLatest Version:    {1:S}", oldVersion, newVersion);
			progressBar_download.Visible = false;
			label_percentDownloaded.Visible = false;
			label_downloadProgress.Visible = false;
		}
		private void SoftwareUpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// if we are in the middle of downloading, ask the user to Cancel downloading
			if (m_downloader.IsDownloading())
			{
				// Yes cancels the download and lets the close proceed; No sets e.Cancel so the
				// dialog stays open.
				if (System.Windows.Forms.DialogResult.Yes == MessageBox.Show("Do you want to cancel the current download?", "Cancel download", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
				{
					m_downloader.CancelDownload();
				}
				else
				{
					e.Cancel = true;
				}
			}
		}
		#endregion Form Control Event Handlers


		#region Private methods
		private void ShowProgressControls(bool show)
		{
			progressBar_download.Visible = show;
			label_percentDownloaded.Visible = show;
			label_downloadProgress.Visible = show;

			// disable the buttons
			btn_update.Enabled = !show;
			btn_viewChangeLog.Enabled = !show;
			btn_postpone.Enabled = !show;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.Windows.Forms.Label lbl_updateExclamation;
		private System.Windows.Forms.Button btn_viewChangeLog;
		private System.Windows.Forms.Button btn_postpone;
		private System.Windows.Forms.Button btn_update;
		private System.Windows.Forms.Label label_info1;
		private System.Windows.Forms.Label label_info2;
		private System.Windows.Forms.Label label_versionComparison;
		private System.Windows.Forms.Label lbl_Logo;
		private System.Windows.Forms.ProgressBar progressBar_download;
		private System.Windows.Forms.Label label_percentDownloaded;
		private System.Windows.Forms.Label label_downloadProgress;
		private System.ComponentModel.IContainer components;
		#endregion Private methods
	}
}
