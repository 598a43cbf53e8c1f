/*
 * Main window that lists discovered spectrometers, shows the selected one's properties in a
 * two-column grid, and starts firmware updates, settings adjustment and parameter export for it.
 * Form1_Load creates m_devices, so it must run before any device call; it then runs discovery and
 * starts the trace-log worker. A firmware update runs on a BackgroundWorker that reads the index
 * and file name stored by the click handler, and the controls stay disabled until
 * DeviceUpdater_Done restores them. Trace-log snapshots arrive as progress reports and are merged
 * into the output list.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace FTSUtil
{
    public partial class Form1 : Form
    {
        #region Public Methods

        public Form1()
        {
            InitializeComponent();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Raised on the UI thread, so the list box may be changed here; UserState carries the full
        /// log text.
        /// </summary>
        private void LogFileRetriever_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            UpdateTraceLogWindow((string)e.UserState);
        }

        /// <summary>
        /// Runs for the life of the form; the retriever loops until Form1_FormClosing calls
        /// CancelAsync.
        /// </summary>
        private void LogFileRetriever_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            TraceLogRetriever logRetriever = new TraceLogRetriever();
            logRetriever.RunThread(worker, e);
        }

        /// <summary>
        /// Uses the fields that btn_UpdateFirmware_Click sets just before RunWorkerAsync.
        /// </summary>
        private void DeviceUpdater_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            DeviceUpdater updater = new DeviceUpdater(m_devices, m_selectedSpecIndex, m_elfFileName);
            updater.RunThread(worker, e);
        }

        /// <summary>
        /// Runs whether or not the update threw: it re-enables what the click handler disabled,
        /// shows any exception from UpdateFirmware, then re-runs discovery so the list and grid
        /// show the device afresh.
        /// </summary>
        private void DeviceUpdater_Done(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            btn_FTS_Initialize.Enabled = true;
            btn_UpdateFirmware.Enabled = true;
            lp_Spectrometers.Enabled = true;
            gv_Properties.Enabled = true;
            if (e.Error != null)
            {
                MessageBox.Show("Firmware update failed: " + e.Error.Message, "Firmware update",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            btn_FTS_Initialize_Click(null, null);
        }

        /// <summary>
        /// Both columns are read-only strings; UpdatePropertyList fills them by position, 0 for the
        /// name and 1 for the value.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            m_devices = new DeviceManager();
            m_elfFileName = "";
            propertiesContents.Columns.Clear();
            DataColumn dataColumn;
            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "Property";
            dataColumn.ReadOnly = true;
            propertiesContents.Columns.Add(dataColumn);

            dataColumn = new DataColumn();
            dataColumn.DataType = System.Type.GetType("System.String");
            dataColumn.ColumnName = "Value";
            dataColumn.ReadOnly = true;
            propertiesContents.Columns.Add(dataColumn);

            gv_Properties.DataSource = propertiesContents;
            gv_Properties.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // start device discovery
            btn_FTS_Initialize_Click(null, null);

            // start background thread to get log from the library
            LogFileRetriever.RunWorkerAsync();
        }

        /// <summary>
        /// Rebuilds the list from a fresh discovery. Setting SelectedIndex to 0 raises
        /// SelectedIndexChanged, which fills the grid; with no devices nothing gets selected, so
        /// UpdatePropertyList is called directly to clear stale rows.
        /// </summary>
        private void btn_FTS_Initialize_Click(object sender, EventArgs e)
        {
            m_devices.Initialize();

            lp_Spectrometers.Items.Clear();
            lp_Spectrometers.Items.AddRange(m_devices.GetSerials());

            if (m_devices.numDevices > 0)
            {
                lp_Spectrometers.SelectedIndex = 0;
                btn_UpdateFirmware.Enabled = true;
                btn_AdjustSettings.Enabled = true;
                btn_ExportParameters.Enabled = true;
            }
            else
            {
                btn_UpdateFirmware.Enabled = false;
                btn_AdjustSettings.Enabled = false;
                btn_ExportParameters.Enabled = false;
                UpdatePropertyList();
            }
        }

        /// <summary>
        /// Cancelling the file dialog changes nothing; otherwise the file and selected index are
        /// stored for DeviceUpdater_DoWork, and the controls stay disabled until
        /// DeviceUpdater_Done.
        /// </summary>
        private void btn_UpdateFirmware_Click(object sender, EventArgs e)
        {
            if (openElfFileDialog.ShowDialog() == DialogResult.OK)
            {
                btn_FTS_Initialize.Enabled = false;
                btn_UpdateFirmware.Enabled = false;
                lp_Spectrometers.Enabled = false;
                gv_Properties.Enabled = false;

                m_elfFileName = openElfFileDialog.FileName;
                m_selectedSpecIndex = ((ushort)(lp_Spectrometers.SelectedIndex));
                m_deviceUpdater.RunWorkerAsync();
            }
        }

        private void lp_Spectrometers_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePropertyList();
        }

        /// <summary>
        /// Clears the grid, then adds three rows only when an item is selected; the range uses
        /// fixed-point format with the culture's default decimals, e.g. 400 and 1100 give 400.00 -
        /// 1100.00 with two.
        /// </summary>
        private void UpdatePropertyList()
        {
            propertiesContents.Rows.Clear();
            int selectedIndex = lp_Spectrometers.SelectedIndex;

            if (selectedIndex >= 0)
            {
                DataRow row;

                row = propertiesContents.NewRow();
                row[0] = "Serial";
                
                ushort index = (ushort)selectedIndex;
                row[1] = m_devices.Serial(index);
                propertiesContents.Rows.Add(row);

                row = propertiesContents.NewRow();
                row[0] = "Firmware version";
                row[1] = m_devices.FirmwareVersion(index);
                propertiesContents.Rows.Add(row);

                row = propertiesContents.NewRow();
                row[0] = "Wavelength range";
                row[1] = String.Format("{0:F} - {1:F}",
                    m_devices.WavelengthLow(index), m_devices.WavelengthHigh(index));
                propertiesContents.Rows.Add(row);
            }
        }

        /// <summary>
        /// Merges a full log snapshot into the list box: items shown before the snapshot's first
        /// line are dropped from the top, then only lines past the current item count are appended.
        /// E.g. items A,B,C and snapshot B\nC\nD\n split to B,C,D,'': A is removed, two items
        /// remain, D is added and the empty tail is skipped.
        /// </summary>
        private void UpdateTraceLogWindow(string log)
        {
            int startIndex;
            string[] strArray = log.Split('\n');
            startIndex = 0;

            foreach (object obj in lb_TraceLog.Items)
            {
                string item = (string)obj;

                if (item.Equals(strArray[0]))
                {
                    break;
                }
                startIndex++;
            }

            // If no item matches the first line, startIndex equals the item count and the whole
            // list is cleared, so the snapshot is re-added from its start.
            if ((0 != startIndex) && (startIndex > 0))
            {
                int count = startIndex;
                do
                {
                    lb_TraceLog.Items.RemoveAt(0);
                    count--;
                } while (count > 0);
            }

            int num2 = lb_TraceLog.Items.Count;

            if (num2 < strArray.Length)
            {
                do
                {
                    // Skips empty entries, such as the one after a trailing newline.
                    if (strArray[num2].Length > 0)
                    {
                        lb_TraceLog.Items.Add(strArray[num2]);
                    }

                    num2++;
                } while (num2 < strArray.Length);
            }
        }

        /// <summary>
        /// Asks the log worker to stop; it sees the request after its current half-second sleep.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogFileRetriever.CancelAsync();
        }

        /// <summary>
        /// Passes the shared DeviceManager and the selected index to a modal dialog.
        /// </summary>
        private void btn_AdjustSettings_Click(object sender, EventArgs e)
        {
            InstrumentSettingsAdjustmentDialog dialog = new InstrumentSettingsAdjustmentDialog();
            dialog.RegisterDeviceManager(m_devices);
            dialog.SetActiveInstrument((ushort)lp_Spectrometers.SelectedIndex);
            dialog.ShowDialog();
        }

        private void btn_ExportParameters_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Text Files|*.txt|All Files|*.*";
            // Suggests the device serial plus .txt as the file name.
            dialog.FileName = m_devices.Serial((ushort)lp_Spectrometers.SelectedIndex) + ".txt";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ExportParameters((ushort)lp_Spectrometers.SelectedIndex, dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the shown properties and the adjustable parameters (power scale factor 9,
        /// wavelength offset 0x22) of a spectrometer as "Name=Value" lines.
        /// </summary>
        internal unsafe void ExportParameters(ushort index, string fileName)
        {
            uint powerScale = 0;
            uint wavelOffset = 0;
            // Both values start at 0, which is what gets written if a call does not set them.
            Module1.FTS_GetInstrumentParameter_Unsigned_std((short)index, 9, &powerScale);
            Module1.FTS_GetInstrumentParameter_Unsigned_std((short)index, 0x22, &wavelOffset);
            System.IO.File.WriteAllLines(fileName, new string[] {
                "Serial=" + m_devices.Serial(index),
                "Firmware version=" + m_devices.FirmwareVersion(index),
                String.Format("Wavelength range={0:F} - {1:F}", m_devices.WavelengthLow(index), m_devices.WavelengthHigh(index)),
                "Power Scale Factor=" + powerScale,
                "Wavelength Offset=" + wavelOffset });
        }

        #endregion Private Methods

        /// <summary>
        /// Created in Form1_Load and shared with the update worker and the settings dialog.
        /// </summary>
        private DeviceManager m_devices;
        private string m_elfFileName;
        private ushort m_selectedSpecIndex;
    }
}
