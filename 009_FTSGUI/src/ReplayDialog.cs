/*
 * Replays a directory of saved spectrum files into a trace chosen by the user, one file per step,
 * stepped by hand or advanced once a second by a timer. Browsing for a directory picks a file
 * loader: the time-series loader is tried first and the file-list loader second, and the directory
 * is rejected when neither initializes or no matching files are found. Next, Previous and every
 * timer tick go through LoadFile, then refresh the progress label and set the step buttons from
 * what the loader reports. m_traces and m_gui must be set before the dialog loads, since the load
 * handler reads m_traces and LoadFile uses both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Signature for TraceLoaded; it receives the index of the trace that was just filled.
    /// </summary>
    public delegate void OnLoadedTrace(uint trace);

    public partial class ReplayDialog : FTSGUIDialog
    {
        public TraceCollection m_traces;
        public FTSGUIMainUserInterface m_gui;
        /// <summary>
        /// Raised after each successful file load with the selected trace index, so listeners can
        /// redraw that trace; it is not raised when loading throws.
        /// </summary>
        [Category("Action")]
        public event OnLoadedTrace TraceLoaded;

        /// <summary>
        /// Assigned by the browse handler; the play and step buttons start disabled and are enabled
        /// only after a directory is accepted.
        /// </summary>
        private AutoFileLoader fileLoader;
        private uint totalFileNum;
        /// <summary>
        /// Pausing leaves the timer running and only sets this flag, so ticks are skipped; Play
        /// clears it, and Stop clears it and also disables the timer.
        /// </summary>
        private bool isPaused;

        public ReplayDialog()
        {
            InitializeComponent();
        }

        private void playTimer_Tick(object sender, EventArgs e)
        {
            // While paused the timer keeps firing, but each tick does nothing.
            if (!isPaused)
            {
                // A tick reuses the Next handler, so it loads, updates progress and sets the
                // buttons exactly like a manual step; once the last file is loaded, playback stops
                // itself.
                btn_Next_Click(null, null);
                if (!fileLoader.ExistsNextFile())
                {
                    Stop();
                }                
            }
        }

        private void ReplayDialog_Load(object sender, EventArgs e)
        {
            btn_playPause.Enabled = false;
            btn_Next.Enabled = false;
            btn_Previous.Enabled = false;
            btn_Stop.Enabled = false;
            lbl_Filesfound.Visible = false;
            lbl_Progress.Visible = false;
            isPaused = false;
            totalFileNum = 0;

            // Update the combo box list that allows the user to select to which
            // spectrum data is loaded.
            for (int i = 0; i < m_traces.Count(); ++i)
            {
                // One entry per trace, labelled by letter, so the item index equals the trace
                // index that LoadFile passes on.
                cb_Traces.Items.Add(FTSCommon.Trace.GetLetterStringFromIndex((uint)i));
            }
            // Preselects the first empty trace; if every trace already holds data, nothing is
            // selected and LoadFile will refuse to load.
            for (int i = 0; i < m_traces.Count(); ++i)
            {
                if (m_traces.IsEmpty((ushort)i))
                {
                    cb_Traces.SelectedIndex = i;
                    break;
                }
            }
        }

        private void btn_BrowseDirectory_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    fileLoader = new FTSCommon.AutoFileLoader_TimeSeries(); // the default type of fileloader
                    // Loader types are tried in order, and the first whose Initialize accepts the
                    // directory is kept.
                    if (!fileLoader.Initialize(dlg.SelectedPath))
                    {
                        // The default file loader didn't work. Maybe it's a different type.
                        // Try each type to find one that works.
                        fileLoader = new FTSCommon.AutoFileLoader_FileList();
                        if (!fileLoader.Initialize(dlg.SelectedPath))
                        {
                            // Didn't work. None of the fileloader types succeed, so we can give up trying.
                            MessageBox.Show("Cannot find auto-saved spectrum files in the given directory. Please select another directory",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    uint totalNumFile = fileLoader.GetTotalMatchingFileNum();
                    totalFileNum = totalNumFile;
                    // A loader can initialize yet match no files, and that case is rejected with
                    // the same message.
                    if (totalNumFile == 0)
                    {
                        MessageBox.Show("Cannot find auto-saved spectrum files in the given directory. Please select another directory",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    lbl_Filesfound.Visible = true;
                    lbl_Filesfound.Text = string.Format("{0:D} files found", totalFileNum);
                    btn_playPause.Enabled = true;
                    btn_Next.Enabled = true;
                    // Previous starts disabled because nothing has been loaded yet;
                    // UpdateStatusOfButtons sets it after the first step.
                    btn_Previous.Enabled = false;
                    btn_Stop.Enabled = false;
                }
            }
        }

        private void cb_Traces_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void btn_playPause_Click(object sender, EventArgs e)
        {
            // The same button toggles: it starts playback when the timer is off or paused, and
            // otherwise pauses.
            if (!playTimer.Enabled || isPaused)
            {
                Play();
            }
            else
            {
                Pause();
            }
        }

        private void btn_Stop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void btn_Next_Click(object sender, EventArgs e)
        {
            LoadFile(fileLoader.GetNextFileName());
            UpdateProgress();
            UpdateStatusOfButtons();
        }

        private void btn_Previous_Click(object sender, EventArgs e)
        {
            LoadFile(fileLoader.GetPreviousFileName());
            UpdateProgress();
            UpdateStatusOfButtons();
        }

        private void LoadFile(string fileName)
        {
            int iInd = cb_Traces.SelectedIndex;
            // With no selection the index is -1; the error is shown and then thrown, which aborts
            // the calling step before progress or buttons are updated.
            if (iInd < 0)
            {
                MessageBox.Show("Failed to read file, please select a trace to store the data in first",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw new System.ArgumentException("No output trace selected");
            }
            try
            {
                m_traces.LoadFromFile((ushort)iInd, fileName);
            }
            catch (Exception)
            {
                // A status message names the file and the exception is rethrown, so TraceLoaded is
                // not raised for a failed read.
                m_gui.ShowStatusMessage(string.Format("Failed to read {0:S} , please make sure that the file exists and try again", fileName));
                throw;
            }
            if (TraceLoaded != null)
            {
                TraceLoaded((uint)iInd);
            }
        }

        private void UpdateProgress()
        {
            if (false == lbl_Progress.Visible)
            {
                lbl_Progress.Visible = true;
            }
            // The loader index is zero-based, hence the +1; for example, index 0 with 12 files
            // shows "Showing file 1 out of 12".
            lbl_Progress.Text = string.Format("Showing file {0:D} out of {1:D}", fileLoader.GetCurFileIndex() + 1, totalFileNum);
        }

        private void UpdateStatusOfButtons()
        {
            btn_Previous.Enabled = fileLoader.ExistsPreviousFile();
            btn_Next.Enabled = fileLoader.ExistsNextFile();
        }

        private void Play()
        {
            isPaused = false;
            // Playback advances at a fixed one-second step between files.
            playTimer.Interval = 1000;
            playTimer.Enabled = true;
            btn_Stop.Enabled = true;
            SetPlayButtonToShowPauseIcon();
        }
        private void Pause()
        {
            isPaused = true;
            SetPlayButtonToShowPlayIcon();
        }
        private void Stop()
        {
            playTimer.Enabled = false;
            isPaused = false;
            btn_Stop.Enabled = false;
            SetPlayButtonToShowPlayIcon();
        }

        private void SetPlayButtonToShowPlayIcon()
        {
            // The icon is reloaded from the dialog's resources on each toggle, using the same keys
            // the designer uses.
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReplayDialog));
            btn_playPause.Image = (System.Drawing.Image)resources.GetObject("Play.Image");
        }

        private void SetPlayButtonToShowPauseIcon()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReplayDialog));
            btn_playPause.Image = (System.Drawing.Image)resources.GetObject("Pause.Image");
        }
    }
}
