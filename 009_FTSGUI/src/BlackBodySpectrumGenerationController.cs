/*
 * Generates a black-body spectrum at a user-chosen temperature and writes it into a chosen output
 * trace, without a trace-math operator. DoTraceMath drives it: GetUserInput reads the dialog into
 * m_temperature, m_outputTrace and the generator's x axis, the generator produces the spectrum,
 * and the result is stored and announced to the GUI. The x axis is either evenly sampled in the
 * current display unit or copied from a trace in the base class's x-source list, so RegisterTraces
 * must have run first.
 */
using System;
namespace FTSGUI
{
	internal class BlackBodySpectrumGenerationController : ManualTraceMathManipulationController_TraceXData
	{
		protected double m_temperature;
		protected FTSCommon.BlackBodySpectrumGenerator m_generator;

		public BlackBodySpectrumGenerationController()
		{
			m_generator = new FTSCommon.BlackBodySpectrumGenerator();
			m_temperature = GetMinimumTemperature();
		}

		public double Temperature_K
		{
			get { return m_temperature; }
			// Clamps to the range 200 to 20000 K: 150 becomes 200 and 25000 becomes 20000.
			set { m_temperature = Math.Min(Math.Max(value, this.GetMinimumTemperature()), this.GetMaximumTemperature()); }
		}

		public double GetMinimumTemperature()
		{ return 200.0; }
		public double GetMaximumTemperature()
		{ return 20000.0; }

		public double GetDefaultXMin()
		{
			if (bcj.IsEmpty(bcj.ActiveTraceIdx))
			{
				FTSCommon.AtmosphericEnvironment atm = new FTSCommon.AtmosphericEnvironment();
				// With no data in the active trace the default range is 900 to 2500 nm in air
				// converted into the current x unit; taking Min of both ends keeps the result
				// right when the unit runs opposite to wavelength, as a wavenumber unit does.
				return Math.Min(m_settings.xAxisUnit.ConvertValueTo(900.0, new FTSCommon.Unit_X_nm_air(), atm),
						m_settings.xAxisUnit.ConvertValueTo(2500.0, new FTSCommon.Unit_X_nm_air(), atm));
			}
			return bcj.GetTraceData(bcj.ActiveTraceIdx).XMin();
		}
		public double GetDefaultXMax()
		{
			if (bcj.IsEmpty(bcj.ActiveTraceIdx))
			{
				FTSCommon.AtmosphericEnvironment atm = new FTSCommon.AtmosphericEnvironment();
				return Math.Max(m_settings.xAxisUnit.ConvertValueTo(900.0, new FTSCommon.Unit_X_nm_air(), atm),
						m_settings.xAxisUnit.ConvertValueTo(2500.0, new FTSCommon.Unit_X_nm_air(), atm));
			}

			return bcj.GetTraceData(bcj.ActiveTraceIdx).XMax();
		}

		public String[] ListPossibleOutputTraces()
		{
			// One entry per trace, so a selection index in the dialog equals the trace index.
			String[] traceNames = new String[bcj.Count()];
			for (UInt16 i = 0; i < bcj.Count(); i++)
			{
				traceNames[i] = "Trace " + FTSCommon.Trace.GetLetterStringFromIndex(i);
			}
			return traceNames;
		}

		public void SetXAxisDataOption_EvenSampling(double xMin, double xMax, uint nDataPoints)
		{
			m_generator.SetXAxisValues(xMin, xMax, nDataPoints, this.m_settings.xAxisUnit);
		}

		public void SetXAxisDataOption_SameAsTrace(int selectedTrace_FromPossibleXSourceTraces)
		{
			// The argument indexes the x-source list built at registration, not the trace
			// collection; the chosen trace is cast to TraceData_Spectrum.
			FTSCommon.TraceData_Spectrum xAxisTrace = (FTSCommon.TraceData_Spectrum)bcj.GetTraceData(this.m_traceWithXAxisData[selectedTrace_FromPossibleXSourceTraces]);
			m_generator.SetXAxisValues(xAxisTrace);
		}

		#region over-rode from parent.
		protected override void DoTraceMath()
		{
			GetUserInput();
			CheckInputData();

			FTSCommon.TraceData_Spectrum r;
			double T;
			T = m_temperature;
			r = m_generator.GenerateBlackBodySpectrum(T);

			// The undo entry is pushed only after generation succeeded and just before the output
			// trace is overwritten.
			PushUndo();

			bcj.SetData(this.m_outputTrace, r);

			m_gui.OnRawTraceLoaded(m_outputTrace, false);
			GenerateSuccessStatusMessage();
			m_gui.ShowStatusMessage(m_statusMessage);
		}

		protected override void CheckInputData()
		{
		}

		protected override void GetUserInput()
		{
			BlackBodySpectrumDialog dlg = new BlackBodySpectrumDialog();
			dlg.Temperature_K = m_temperature;
			dlg.Minimum_Temperature_K = 200.0;
			dlg.Maximum_Temperature_K = 20000.0;
			dlg.m_tracesWithXAxisData = this.ListPossibleXSourceTraces();
			dlg.m_availableOutputTraces = this.ListPossibleOutputTraces();
			dlg.m_xAxisUnitText = "[" + this.m_settings.xAxisUnit.ToString() + "]";
			dlg.m_default_xMin = this.GetDefaultXMin();
			dlg.m_default_xMax = this.GetDefaultXMax();
			if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
				throw new OperationCanceledException();

			double T = dlg.Temperature_K;
			// The dialog gets the same limits, and the value is clamped again here in the same way
			// as Temperature_K.
			m_temperature = Math.Min(Math.Max(T, 200.0), 20000.0);

			m_outputTrace = (dlg.SelectedOutputTrace);

			if (dlg.XAxisOption == CALCULATION_XAXIS_OPTION.CALCULATION_XAXIS_EVENLY_SPACED)
			{
				uint n;
				double effectiveMax;
				double effectiveMin;

				n = (uint)dlg.SelectedXAxis_Length;
				effectiveMax = dlg.SelectedXAxis_Max;
				effectiveMin = dlg.SelectedXAxis_Min;
				m_generator.SetXAxisValues(effectiveMin, effectiveMax, n, m_settings.xAxisUnit);
			}
			else
			{
				// The dialog index refers to the list from ListPossibleXSourceTraces, whose order
				// matches m_traceWithXAxisData.
				this.SetXAxisDataOption_SameAsTrace(dlg.SelectedXAxisTraceIndex);
			}
		}

		protected override void GenerateSuccessStatusMessage()
		{
			m_statusMessage = String.Format("Black body spectrum generated successfully.");
		}

		protected override void GenerateFailureStatusMessage(Exception x)
		{
			this.m_statusMessage = String.Format("Blackbody spectrum generation failed failed: {0:S}.", x.Message);
		}

		protected override FTSTraceMath.TraceMath GetOperator()
		{
			throw new NotImplementedException("BlackBodySpectrumGenerationController::GetOperator is not implemented. ");
		}
		#endregion
	}; // class BlackBodySpectrumGenerationController
}; // namespace FTSGUI
