using System;
namespace FTSGUI
{
	internal partial class LoadTraceFromFileController : ManualTraceManipulationController
	{
		protected ushort m_destinationIndex;
		protected String m_fileName;
		protected bool m_multiTraceMode;

		public LoadTraceFromFileController()
		{
		}

		/// <summary>
		/// Set the trace (by index) into which the file read should be stored; If
		/// this is a loaded spectrum file (-sp1026), this parameter is ignored.
		/// This method must be called.
		/// </summary>
		public void SetDestinationTrace(ushort destinationTraceIndex)
		{
			this.m_destinationIndex = destinationTraceIndex;
		}

		/// <summary>
		/// Enable automatic traces destination selection.<br/>
		/// If this method is not called, the Set Destination trace must be called.
		/// </summary>
		public void EnableMultiTraceMode(bool enable)
		{
			this.m_multiTraceMode = enable;
		}

		/// <summary>
		/// Register the filename of the file that should be read.
		/// </summary>
		public void RegisterFileName(String fileName)
		{
			this.m_fileName = fileName;
		}

		/// <summary>
		/// Tell the object to load the trace.
		/// </summary>
		public override bool Run()
		{
			// A file that holds only one spectrum (or none, whose read then fails) falls back to
			// single-trace loading, even when multi-trace mode was requested.
			if (this.m_multiTraceMode && 1 >= CountSpectraInFile())
				m_multiTraceMode = false;

			if (m_multiTraceMode)
				return LoadTrace_MultiTraceMode();
			else
				return LoadTrace_SingleTraceMode();
		} // Run()

		#region Overloaded from ManualTraceManipulationController
		protected override void CheckInputData()
		{
			if (null == m_fileName)
			{
				String mesg = String.Format("No filename specified.");
				this.m_statusMessage = mesg;
				throw new ArgumentException(mesg);
			}
		}

		protected override void GetUserInput()
		{
		}

		protected override void GenerateSuccessStatusMessage()
		{
			m_statusMessage = "File Read Done";
		}

		protected override void GenerateFailureStatusMessage(Exception x)
		{
			// Left empty on purpose, because the read error dialog has already shown the message
			// and a status line would repeat it.
			m_statusMessage = "";   // The file read error dialog already displays a message. 
		}
		#endregion Overloaded from ManualTraceManipulationController


		#region Getting ready...
		/// <summary>
		/// Returns the count reported by the native reader for the registered file. The ANSI copy
		/// of the name is freed after the call, but that free is skipped if the native call throws.
		/// </summary>
		protected int CountSpectraInFile()
		{
			unsafe
			{
				sbyte* fileName = (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(m_fileName).ToPointer();
				Int32 rval = Module1.FTS_CountSpectraInFile(fileName);
				IntPtr freeMe = new IntPtr(fileName);
				System.Runtime.InteropServices.Marshal.FreeHGlobal(freeMe);
				return rval;
			}
		}
		#endregion Getting ready...


		#region Read All Spectra Of A File (m_multiTraceMode == true)
		/// <summary>
		/// Reads spectrum i of the file into trace i, for as many spectra as there are traces.
		/// </summary>
		protected Boolean LoadTrace_MultiTraceMode()
		{
			int spectra = Math.Min(CountSpectraInFile(), (int)bcj.Count());
			try
			{
				for (ushort i = 0; i < spectra; i++)
				{
					bcj.LoadFromFile(i, m_fileName, i);
					m_gui.OnRawTraceLoaded(i, true);
				}
			}
			catch (Exception x)
			{
				this.m_gui.ShowStatusMessage("Failed to read file");
				System.Windows.Forms.MessageBox.Show("Failed to read file. Error message given was: " + x.Message,
					"Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}
			GenerateSuccessStatusMessage();
			m_gui.ShowStatusMessage(m_statusMessage);
			return true;
		}
		#endregion

		#region Read One File Into One Trace (m_multiTraceMode == false)
		/// <summary>
		/// Returning true means only that the asynchronous read was started. Success or failure
		/// arrives later through OnFileReadProgress, which also detaches itself from the progress
		/// event.
		/// </summary>
		protected unsafe Boolean LoadTrace_SingleTraceMode()
		{
			FileIOProgressDialog progressWindow = null;

			try
			{
				progressWindow = new FileIOProgressDialog(FileIOProgressDialog.IOOperationType.FileRead);
				// The progress dialog is subscribed before this controller, so it sees each
				// progress report before the completion handling runs.
				bcj.FileReadProgress += new FTSCommon.FileIOProgressCallback(progressWindow.OnFileProgress);
				bcj.FileReadProgress += this.OnFileReadProgress;
				progressWindow.TopMost = true;
				progressWindow.Show();
				this.m_gui.ShowStatusMessage("Reading Spectrum File, Please Wait");
				// Hands the dialog's cancel flag to the read so that the user can abort it while
				// it is running.
				bcj.LoadFromFile_Async(this.m_destinationIndex, m_fileName,
					0, progressWindow.m_fCancel, null);
			}
			catch (Exception x)
			{
				this.m_gui.ShowStatusMessage("Failed to read file");
				if (null != progressWindow)
					progressWindow.Close();
				System.Windows.Forms.MessageBox.Show("Failed to read file. Error message given was: " + x.Message,
					"Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Lets the user say how an imported spectrum file should be read. On cancel the trace is
		/// left as loaded and the handler is detached.
		/// </summary>
		unsafe void QueryUserForPropertiesOfSpectrum(FTSCommon.ISpectrum spec)
		{
			ImportSpectrumFileDialog dlg = new ImportSpectrumFileDialog();
			dlg.SetData(spec.GetXArray(), spec.GetSpectralData(), spec.Length);
			dlg.TopMost = true;
			dlg.ShowDialog();
			// Cancelling skips all unit and type changes.
			if (System.Windows.Forms.DialogResult.OK != dlg.DialogResult)
			{
				bcj.FileReadProgress -= OnFileReadProgress;
				return;
			}

			// Assumes the destination trace holds array data. The cast throws if it does not.
			FTSCommon.TraceData_ArrayData toUpdate = (FTSCommon.TraceData_ArrayData)bcj.GetTraceData(m_destinationIndex);
			toUpdate.ReInterpretXAxisUnit(dlg.m_controller.GetSelectedXAxisUnit());
			toUpdate.ReInterpretYAxisUnit(dlg.m_controller.GetSelectedYAxisUnit());

			spec.Type = (FTSCommon.SpectrumType)dlg.m_controller.GetSelectedType();
			// The trace is rebuilt only when the chosen type and the stored form disagree: a
			// spectrum type on interferogram data, or an interferogram type on spectrum data.
			// Create is given the updated spectrum so the new type takes effect, and the file name
			// is carried over.
			if (spec.Type != FTSCommon.SpectrumType.TYPE_INTERFEROGRAM && spec.Type != FTSCommon.SpectrumType.TYPE_INTERFEROGRAM_ENVELOPE)
			{
				if (toUpdate.IsInterferogram())
				{
					FTSCommon.TraceData_ArrayData rval = FTSCommon.TraceData_ArrayData.Create(toUpdate.GetSpectrum());
					rval.SetFileName(toUpdate.GetFileName());
					bcj.SetData(m_destinationIndex, rval);
				}
			}
			else
			{
				if (!toUpdate.IsInterferogram())
				{
					FTSCommon.TraceData_ArrayData rval = FTSCommon.TraceData_ArrayData.Create(toUpdate.GetSpectrum());
					rval.SetFileName(toUpdate.GetFileName());
					bcj.SetData(m_destinationIndex, rval);
				}
			}
		}
		/// <summary>
		/// Status 280 is ignored. Status 279 detaches the handler. Status 0 means the read
		/// finished. Status 262 shows the native error text. Every status except 280 ends the
		/// subscription.
		/// </summary>
		unsafe void OnFileReadProgress(uint id, int status, double percent_progress, void* errorMessagesInSessionFormat, sbyte* errorMessages)
		{
			if (280 == status) { }
			else if (279 == status)
			{
				bcj.FileReadProgress -= this.OnFileReadProgress;
			}
			else if (0 == status)
			{
				// Only spectrum-file data from the read prompts the import dialog; functional
				// traces never do.
				if (bcj.IsFunction(m_destinationIndex) == false)
				{
					FTSCommon.ISpectrum spec = bcj.GetSpectrum(m_destinationIndex);
					if (null != spec && spec.Type == FTSCommon.SpectrumType.SPECT_SPECTRUM_FILE)
					{
						QueryUserForPropertiesOfSpectrum(spec);
					}
				}

				m_gui.OnRawTraceLoaded(m_destinationIndex, true);
				GenerateSuccessStatusMessage();
				m_gui.ShowStatusMessage(m_statusMessage);

				// Detaching here keeps a later read from calling this handler for a trace it has
				// already finished with.
				bcj.FileReadProgress -= OnFileReadProgress;
			}
			else if (262 == status)
			{
				m_gui.ShowStatusMessage((new String(errorMessages)));
				bcj.FileReadProgress -= OnFileReadProgress;
			}

		} // OnFileReadProgress()
		#endregion Read One File Into One Trace (m_multiTraceMode == false)
	}; // class LoadTraceFromFileController
}; // namespace FTSGUI
