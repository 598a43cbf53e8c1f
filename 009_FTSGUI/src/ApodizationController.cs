/*
 * Applies an apodization window to the active trace as a trace-math step. GetUserInput shows the
 * option dialog, seeded with the active spectrum and the stored dialog configuration, and keeps
 * the chosen type in m_apodizationType. GetOperator builds the apodization operator from that type
 * and lets the base class bind its input and output traces, and the success message names the same
 * type. GetUserInput must therefore run before GetOperator and GenerateSuccessStatusMessage.
 */
using System;
using System.Text;
namespace FTSGUI
{
	internal class ApodizationController : ManualTraceMathManipulationController
	{
		protected byte m_apodizationType;

		protected override void CheckInputData()
		{
			AssertActiveTraceIsNotEmpty();
			AssertActiveTraceIsNotFunction();
		}

		protected override void GetUserInput()
		{
			ApodizationOptionDialog dlg = new ApodizationOptionDialog();

			dlg.spec = bcj.GetSpectrum(bcj.ActiveTraceIdx) as FTSCommon.FTSpectrum;
			dlg.Configuration = m_settings.GetDialogConfiguration(typeof(ApodizationOptionDialog));

			// On cancel the exception skips both storing the type and saving the dialog
			// configuration.
			if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
				throw new OperationCanceledException();
			this.m_apodizationType = (byte)(dlg.m_selectedType);

			m_settings.StoreDialogConfiguration(typeof(ApodizationOptionDialog), dlg.Configuration);
		}

		protected override void GenerateSuccessStatusMessage()
		{
			StringBuilder msg = new StringBuilder(20);
			msg.Append(FTSCommon.ApodisationTypes.GetApodizationTypeName(m_apodizationType));
			msg.Append(" applied");

			if (m_settings.IsShowingInterferogram)
				msg.Append(" on entire interferogram");
			else
				msg.Append(" on entire spectrum");

			// Now, the status message:
			this.m_statusMessage = msg.ToString();
		}

		protected override void GenerateFailureStatusMessage(Exception x)
		{
			this.m_statusMessage = String.Format("Failed to Apodize the Trace: {0:S}.", x.Message);
		}

		protected override FTSTraceMath.TraceMath GetOperator()
		{
			FTSTraceMath.TraceMath_Apodization apodize = new FTSTraceMath.TraceMath_Apodization(this.m_apodizationType);
			base.SetInputAndOutputTrace(apodize);
			return apodize;
		}
	}; // class ApodizationController
}; // namespace FTSGUI
