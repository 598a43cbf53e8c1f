/*
 * Drives saving or exporting one trace from a TraceCollection. The public Save and Export methods
 * differ only in the flag they pass to GetUserInput. When that call succeeds, SaveTrace opens a
 * FileIOProgressDialog and starts an asynchronous write that reports to it.
 */
using System;
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    partial class SaveTraceController
    {
        private Form m_parent;
        private TraceCollection m_traces;

        private string m_fileName;
        private SPECTRUM_FILE_FORMAT m_fileFormat;

        public SaveTraceController(Form owner, TraceCollection traceCol)
        {
            m_parent = owner;
            m_traces = traceCol;
            m_fileName = null;
            m_fileFormat = SPECTRUM_FILE_FORMAT.FILEFORMAT_UNDEFINED;
        }

        /// <summary>
        /// The write uses whatever m_fileFormat and m_fileName hold after GetUserInput returns
        /// true; a false return writes nothing.
        /// </summary>
        private void Save(ushort traceToSave, bool exportFormat)
        {
            if (GetUserInput(exportFormat, traceToSave))
                SaveTrace(traceToSave, m_fileFormat, m_fileName);
        }

        public void Save(ushort traceToSave)
        {
            Save(traceToSave, false);
        }

        public void Export(ushort traceToSave)
        {
            Save(traceToSave, true);
        }

        protected virtual unsafe void SaveTrace(ushort traceToSave, SPECTRUM_FILE_FORMAT fileFormat, string fileName)
        {
            FileIOProgressDialog progressDlg = null;
            try
            {
                progressDlg = new FileIOProgressDialog(FileIOProgressDialog.IOOperationType.FileWrite);
                m_traces.FileWriteProgress += progressDlg.OnFileProgress;
                // Unsubscribing when the dialog closes stops later progress callbacks from
                // reaching a closed window.
                progressDlg.FormClosed += (s, e) => m_traces.FileWriteProgress -= progressDlg.OnFileProgress;

                progressDlg.TopMost = true;
                progressDlg.Show(m_parent);
                // The dialog's cancel flag address goes to the writer, so the dialog's button can
                // stop the write.
                m_traces.SaveToFile_Async(traceToSave, fileName, fileFormat, 0, progressDlg.m_fCancel, null);
            }
            catch (Exception ex)
            {
                // Only failures thrown while starting land here; failures during the write arrive
                // as a status through the progress callback.
                if (progressDlg != null)
                {
                    m_traces.FileWriteProgress -= progressDlg.OnFileProgress;
                    progressDlg.Close();
                }
                MessageBox.Show("Failed to write file. Error given was: " + ex.Message, "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected string GetFileFormatFilter_Function(ushort traceToSave)
        {
            return "Thorlabs Function Files|*.xml";
        }

        /// <summary>
        /// Function traces are limited to the XML format in all three filters; spectra get two save
        /// formats or six export formats.
        /// </summary>
        protected string GetFileFormatFilter_Save(ushort traceToSave)
        {
            if (m_traces.IsFunction(traceToSave))
                return "Thorlabs Function Files|*.xml";

            return "Thorlabs OSA spectrum files|*.spf2|Comma Separated Values|*.csv";
        }

        protected string GetFileFormatFilter_Export(ushort traceToSave)
        {
            if (m_traces.IsFunction(traceToSave))
                return "Thorlabs Function Files|*.xml";

            return "Galactic SPC files|*.spc|JCamp-DX files|*.jdx|Matlab v5 binary files|*.mat|Text File|*.txt|Zipped Text File|*.txt.zip|Zipped Comma Separated Values|*.csv.zip";
        }
    }
}
