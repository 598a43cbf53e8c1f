/*
 * Shows a save-file dialog whose filter list comes from one of two builders: export or save. After
 * the user confirms, it maps the chosen filter to a file format and stores the file name and
 * format in fields for the rest of the controller.
 */
using System.Windows.Forms;
using FTSCommon;

namespace FTSGUI
{
    partial class SaveTraceController
    {
        /// <summary>
        /// Asks for the file to write; the format follows the chosen filter, in the order of the
        /// filter strings. False when the user cancels.
        /// </summary>
        private bool GetUserInput(bool exportFormat, ushort traceToSave)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = exportFormat ? GetFileFormatFilter_Export(traceToSave) : GetFileFormatFilter_Save(traceToSave);
            if (DialogResult.OK != dlg.ShowDialog(m_parent))
                return false;

            SPECTRUM_FILE_FORMAT[] formats;
            // Function traces offer only XML. In that case the filter builders must list exactly
            // one entry, or the index lookup below falls outside the array.
            if (m_traces.IsFunction(traceToSave))
                formats = new SPECTRUM_FILE_FORMAT[] { SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_XML };
            else if (exportFormat)
                formats = new SPECTRUM_FILE_FORMAT[] { SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPC, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_JDX,
                    SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_MAT_V5, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT,
                    SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_TXT_ZIP, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV_ZIP };
            else
                formats = new SPECTRUM_FILE_FORMAT[] { SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_SPF2, SPECTRUM_FILE_FORMAT.SPEC_FILE_FORMAT_CSV };

            m_fileName = dlg.FileName;
            // FilterIndex is 1-based, hence the subtraction. For example, exporting with the third
            // filter chosen gives index 2 and MAT_V5.
            m_fileFormat = formats[dlg.FilterIndex - 1];
            return true;
        }
    }
}
