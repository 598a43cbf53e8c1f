/*
 * Shows the header data of a trace's displayed spectrum in a two-column list.
 * UpdateTracePropertiesList is the entry point. It reads the displayed spectrum and rebuilds the
 * row layout through SetupTracePropertiesList only when the spectrum's runtime type differs from
 * m_previousType. It then refreshes the value column for the layout in force. Fourier transform,
 * grating and other spectra each get their own layout and update routine, and shared helpers fill
 * the acquisition, average and properties rows. Every row is found by name in the line dictionary,
 * so a row absent from the current layout is skipped.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using FTSCommon;

namespace FTSGUI
{
	internal partial class TraceInfoGenerator_Spectrum : TraceInfoGenerator
	{	
		public TraceInfoGenerator_Spectrum (Trace t)
		{
			trace = t;
			// Numeric cells use the current culture's number format as it stands when the
			// generator is built.
			m_numberFormat = NumberFormatInfo.CurrentInfo;
		}

		/// <summary>
		/// The resolution is kept in wavenumbers. It is shown in the user's x-axis unit; a
		/// wavelength unit takes it at the centre of the spectrum, in the spectrum's own air
		/// conditions.
		/// </summary>
		private string FormatResolution (IFourierTransformSpectrum ftSpectrum)
		{
			Resolution resolution = new Resolution();
			resolution.SetTemperature(ftSpectrum.Temperature);
			resolution.SetPressure(ftSpectrum.Pressure);
			resolution.SetRelativeHumidity(ftSpectrum.RelativeHumidity);
			Unit unit = GlobalData.UserSettings().SpectrumXAxisUnit;
			// Both ends are converted from the spectrum's stored x unit into the user's unit
			// before averaging; with ends of 1000 and 3000 in the user's unit, the resolution is
			// evaluated at 2000.
			double xMin = unit.ConvertValueTo(ftSpectrum.XMin, (int)ftSpectrum.xAxisUnit, ftSpectrum.Pressure, ftSpectrum.Temperature, ftSpectrum.RelativeHumidity);
			double xMax = unit.ConvertValueTo(ftSpectrum.XMax, (int)ftSpectrum.xAxisUnit, ftSpectrum.Pressure, ftSpectrum.Temperature, ftSpectrum.RelativeHumidity);
			// The computed resolution is narrowed to float for the shared value formatter.
			return FTSCommon.NumberFormat.FormatValue((float)resolution.CalculateResolution(ftSpectrum.Resolution, 0.5 * (xMin + xMax), unit), unit);
		}

		#region Setup

		public override void SetupTracePropertiesList (ListView A_0)
		{
			// ListView.Clear removes columns as well as items; the list is initialised again
			// before any layout rows are added.
			A_0.Clear();
			InitializePropertiesList(A_0);
			// With no recorded spectrum type, the list stays initialised but has no rows. Checks
			// run in a fixed order, so a type implementing both the Fourier transform and grating
			// interfaces gets the Fourier transform layout; a type that is not an ISpectrum raises
			// ArgumentException.
			if (!(null == m_previousType))
			{
				if (typeof(IFourierTransformSpectrum).IsAssignableFrom(m_previousType))
				{
					this.SetupTracePropertiesList_FourierTransformSpectrum(A_0);
				}
				else if (typeof(IGratingSpectrum).IsAssignableFrom(m_previousType))
				{
					this.SetupTracePropertiesList_GratingSpectrum(A_0);
				}
				else
				{
					if (!typeof(ISpectrum).IsAssignableFrom(m_previousType))
					{
						throw new ArgumentException("Unable to generate a properties list for a spectrum of type: " + m_previousType.ToString());
					}
					this.SetupTracePropertiesList_GeneralSpectrum(A_0);
				}
			}
		}

		private void SetupTracePropertiesList_GeneralSpectrum (ListView A_0)
		{
			var list = new ListSection();
			list.header = "Acquisition";
			list.items = new string[]
			{
				"Instrument Type",
				"Instrument Serial",
				"Type",
				"Date",
				"Time",
				"Operator"
			};
			var listSection = new ListSection();
			listSection.header = "Properties";
			listSection.items = new string[]
			{
				"Min(X)",
				"Max(X)",
				"Spectrum Length",
				"Min(Y)",
				"Max(Y)",
				"Saturated?"
			};
			m_layout = new ListLayout();
			m_layout.sections = new ListSection[]
			{
				list,
				listSection
			};
			// The fill must come before BuildLineDictionary, which reads each item's row index
			// back from the filled list; item names must stay unique across sections.
			FillListViewWithListLayoutElements(A_0);
			BuildLineDictionary(A_0);
		}

		private void SetupTracePropertiesList_FourierTransformSpectrum (ListView A_0)
		{
			var list = new ListSection();
			list.header = "Acquisition";
			list.items = new string[]
			{
				"Instrument Type",
				"Instrument Serial",
				"Type",
				"Date",
				"Time",
				"Operator"
			};
			var listSection = new ListSection();
			listSection.header = "Settings";
			listSection.items = new string[]
			{
				"Average Spectra",
				"Sensitivity Mode",
				"Resolution Mode",
				"Resolution",
				"Gain Level",
				"Apodization",
				"Spectrum Smooth",
				"Phase Correction",
				"Zero Fill"
			};
			// Environment rows exist only in this layout; their text states whether each air value
			// was measured or set.
			var listSection2 = new ListSection();
			listSection2.header = "Environment";
			listSection2.items = new string[]
			{
				"Acquisition Temperature",
				"Acquisition Air Pressure",
				"Acquisition Relative Humidity"
			};
			var listSection3 = new ListSection();
			listSection3.header = "Properties";
			listSection3.items = new string[]
			{
				"Min(X)",
				"Max(X)",
				"Spectrum Length",
				"Min(Y)",
				"Max(Y)",
				"Saturated?"
			};
			// Four sections give 6 + 9 + 3 + 6 = 24 item rows plus 4 headers, 28 rows in all.
			m_layout = new ListLayout();
			m_layout.sections = new ListSection[]
			{
				list,
				listSection,
				listSection2,
				listSection3
			};
			FillListViewWithListLayoutElements(A_0);
			BuildLineDictionary(A_0);
		}

		private void SetupTracePropertiesList_GratingSpectrum (ListView A_0)
		{
			var list = new ListSection();
			list.header = "Acquisition";
			list.items = new string[]
			{
				"Instrument Type",
				"Instrument Serial",
				"Type",
				"Date",
				"Time",
				"Operator"
			};
			var listSection = new ListSection();
			listSection.header = "Settings";
			listSection.items = new string[]
			{
				"Average Spectra",
				"Integration Time",
				"Trigger Mode",
				"Spectrum Smooth"
			};
			var listSection2 = new ListSection();
			listSection2.header = "Properties";
			listSection2.items = new string[]
			{
				"Min(X)",
				"Max(X)",
				"Spectrum Length",
				"Min(Y)",
				"Max(Y)",
				"Saturated?"
			};
			m_layout = new ListLayout();
			m_layout.sections = new ListSection[]
			{
				list,
				listSection,
				listSection2
			};
			FillListViewWithListLayoutElements(A_0);
			BuildLineDictionary(A_0);
		}
		#endregion

		#region Update List Content

		public override void UpdateTracePropertiesList (ListView A_0)
		{
			// Only array-backed traces with a displayed spectrum are handled; any other trace
			// data, or a null spectrum, leaves the list as it is.
			TraceData_ArrayData arrayData = trace.data as TraceData_ArrayData;
			if (null != arrayData)
			{
				ISpectrum spectrum = arrayData.GetDisplayedSpectrum();
				if (null != spectrum)
				{
					// Rows are rebuilt only when the spectrum's runtime type changes; otherwise
					// only the value column is rewritten, and the indices in m_lineDictionary stay
					// valid.
					if (m_previousType == null || !m_previousType.Equals(spectrum.GetType()))
					{
						m_previousType = spectrum.GetType();
						this.SetupTracePropertiesList(A_0);
					}
					if (!(null == m_previousType))
					{
						// Same dispatch order as SetupTracePropertiesList, so the chosen update
						// routine matches the layout built for the same type.
						if (typeof(IFourierTransformSpectrum).IsAssignableFrom(m_previousType))
						{
							this.UpdateTracePropertiesList_FourierTransformSpectrum(A_0);
						}
						else if (typeof(IGratingSpectrum).IsAssignableFrom(m_previousType))
						{
							this.UpdateTracePropertiesList_GratingSpectrum(A_0);
						}
						else
						{
							if (!typeof(ISpectrum).IsAssignableFrom(m_previousType))
							{
								throw new ArgumentException("Unable to generate a properties list for a spectrum of type: " + m_previousType.ToString());
							}
							this.UpdateTracePropertiesList_GeneralSpectrum(A_0);
						}
					}
				}
			}
		}

		// General Spectrum
		private void UpdateTracePropertiesList_GeneralSpectrum(ListView A_0)
		{
			// Fetched again from the trace; UpdateTracePropertiesList has already checked that the
			// data is array-backed and the spectrum is non-null.
			ISpectrum spectrum = ((trace.data as TraceData_ArrayData).GetDisplayedSpectrum());

			this.UpdateSpectrumAcquisitionFields(A_0, spectrum);
			// The generic layout has no Average Spectra row, so this call finds no index and
			// writes nothing.
			this.UpdateSpectrumAverageField(A_0, spectrum);
			this.UpdateSpectrumPropertiesFields(A_0, spectrum);
		}

		// Fourier Transform Spectrum
		private void UpdateTracePropertiesList_FourierTransformSpectrum(ListView A_0)
		{
			// The cast matches because dispatch chose this routine from the displayed spectrum's
			// own type.
			IFourierTransformSpectrum ftSpectrum = (((trace as Trace).data as TraceData_ArrayData).GetDisplayedSpectrum()) as IFourierTransformSpectrum;
			int num = 0;

			this.UpdateSpectrumAcquisitionFields(A_0, ftSpectrum);
			this.UpdateSpectrumAverageField(A_0, ftSpectrum);

			if (m_lineDictionary.TryGetValue("Sensitivity Mode", out num))
			{
				this.UpdateField(A_0, num, SpectrumModeFormatter.FormatMode(ftSpectrum.SensitivityMode));
			}

			if (m_lineDictionary.TryGetValue("Resolution Mode", out num))
			{
				this.UpdateField(A_0, num, SpectrumModeFormatter.FormatMode(ftSpectrum.ResolutionMode));
			}

			if (m_lineDictionary.TryGetValue("Resolution", out num))
			{
				string text;
				// An interferogram has no spectral resolution, so the cell shows a dash instead of
				// a converted value.
				if (ftSpectrum.IsInterferogram())
				{
					text = "-";
				}
				else
				{
					text = FormatResolution(ftSpectrum);
				}
				this.UpdateField(A_0, num, text);
			}

			if (m_lineDictionary.TryGetValue("Gain Level", out num))
			{
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatGainLevel(ftSpectrum.GetGain(0)));
			}

			if (m_lineDictionary.TryGetValue("Apodization", out num))
			{
				this.UpdateField(A_0, num, ApodisationTypes.GetApodizationTypeName(ftSpectrum.Apodisation));
			}

			if (m_lineDictionary.TryGetValue("Spectrum Smooth", out num))
			{
				// The smoother is picked by its stored type code and given the first two smoothing
				// parameters, each narrowed to ushort.
				this.UpdateField(A_0, num, SmoothTypes.GetInstance((ushort)ftSpectrum.SmoothType).ToString((ushort)ftSpectrum.get_SmoothParam(0), (ushort)ftSpectrum.get_SmoothParam(1)));
			}

			if (m_lineDictionary.TryGetValue("Phase Correction", out num))
			{
				this.UpdateField(A_0, num, PhaseCorrectionTypes.GetPhaseCorrectionTypeName((int)ftSpectrum.PhaseCorrection));
			}

			if (m_lineDictionary.TryGetValue("Zero Fill", out num))
			{
				// F0 prints the zero fill factor with no decimals, using the number format
				// captured at construction.
				this.UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F0}", new object[]
				{
					ftSpectrum.ZeroFillFactor
				}));
			}

            if (m_lineDictionary.TryGetValue("Acquisition Temperature", out num))
            {
                // Air_measureOptions holds one bit per air value: 0x1 temperature, 0x2 pressure,
                // 0x4 humidity. A set bit labels the value Measured and a clear bit labels it Set.
                // Options of 5 mark temperature and humidity as measured and pressure as set, and
                // a temperature of 21.37 prints as "21.4 [°C] (Measured)" where the decimal
                // separator is a point.
                if ((ftSpectrum.Air_measureOptions & 0x1) > 0)
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [°C] (Measured)", ftSpectrum.Temperature));
                }
                else
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [°C] (Set)", ftSpectrum.Temperature));
                }
            }

            if (m_lineDictionary.TryGetValue("Acquisition Air Pressure", out num))
            {
                if ((ftSpectrum.Air_measureOptions & 0x2) > 0)
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [hPa] (Measured)", ftSpectrum.Pressure));
                }
                else
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [hPa] (Set)", ftSpectrum.Pressure));
                }
            }

            if (m_lineDictionary.TryGetValue("Acquisition Relative Humidity", out num))
            {
                if ((ftSpectrum.Air_measureOptions & 0x4) > 0)
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [%] (Measured)", ftSpectrum.RelativeHumidity));
                }
                else
                {
                    UpdateField(A_0, num, string.Format(m_numberFormat, "{0:F1} [%] (Set)", ftSpectrum.RelativeHumidity));
                }
            }
			// Properties rows come last and use the spectrum's own axis units.
			this.UpdateSpectrumPropertiesFields(A_0, ftSpectrum);
		}

		// Grating Spectrum
		private void UpdateTracePropertiesList_GratingSpectrum(ListView A_0)
		{
			var gratSpec = (((trace as Trace).data as TraceData_ArrayData).GetDisplayedSpectrum()) as IGratingSpectrum;
			int num = 0;
			this.UpdateSpectrumAcquisitionFields(A_0, gratSpec);
			this.UpdateSpectrumAverageField(A_0, gratSpec);
			
			if (m_lineDictionary.TryGetValue("Integration Time", out num))
			{
				// Integration time is held in seconds and formatted with a seconds unit.
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatValue((float)gratSpec.IntegrationTime_s, new Unit_X_Second()));
			}

			if (m_lineDictionary.TryGetValue("Trigger Mode", out num))
			{
				this.UpdateField(A_0, num, SpectrumModeFormatter.FormatMode(gratSpec.TriggerModeUsed));
			}

			this.UpdateSpectrumPropertiesFields(A_0, gratSpec);
		}
        #endregion

        #region List Lines Update Utilities

		/// <summary>Calculates the number of averages and adds the proper mention if the Spectra average is "rolling".</summary>
		private void UpdateSpectrumAverageField(ListView A_0, ISpectrum A_1)
		{
			int num = 0;
			if (m_lineDictionary.TryGetValue("Average Spectra", out num))
			{
				if (A_1.RollingAverage)
				{
					// An average of 16 reads "16 (rolling average)" when rolling, otherwise just
					// "16".
					this.UpdateField(A_0, num, string.Format("{0:D} (rolling average)", A_1.AverageNum));
				}
				else
				{
					this.UpdateField(A_0, num, string.Format("{0:D}", A_1.AverageNum));
				}
			}
		}

		private void UpdateField (ListView listView, int index, string text)
		{
			// Writes the second column only when its text is null or differs from the new text.
			// Rows must carry a subitem at index 1, and text must be non-null because Equals is
			// called on it.
			if (listView.Items[index].SubItems[1].Text == null || !text.Equals(listView.Items[index].SubItems[1].Text))
			{
				listView.Items[index].SubItems[1].Text = text;
			}
		}

		private void UpdateSpectrumAcquisitionFields(ListView A_0, ISpectrum A_1)
		{
			int num = 0;

			if (m_lineDictionary.TryGetValue("Instrument Serial", out num))
			{
				this.UpdateField(A_0, num, A_1.InstrumentSerial);
			}

			if (m_lineDictionary.TryGetValue("Instrument Type", out num))
			{
				this.UpdateField(A_0, num, A_1.InstrumentModel);
			}

			if (m_lineDictionary.TryGetValue("Type", out num))
			{
				// Type comes from the trace data's description, not from the spectrum.
				this.UpdateField(A_0, num, this.trace.data.TypeDescription);
			}

			if (m_lineDictionary.TryGetValue("Date", out num))
			{
				this.UpdateField(A_0, num, this.FormatDate(A_1.Date));
			}

			if (m_lineDictionary.TryGetValue("Time", out num))
			{
				// Pairs the spectrum's local time with its UTCTime, which FormatTime labels as
				// GMT.
				this.UpdateField(A_0, num, this.FormatTime(A_1.Time, A_1.UTCTime));
			}

			if (m_lineDictionary.TryGetValue("Operator", out num))
			{
				this.UpdateField(A_0, num, A_1.InstrumentOperator);
			}
		}

		/// <summary>Updates Min(X), Max(X), Spectrum Length, Min(Y), Max(Y) and Saturated? lines</summary>
		private void UpdateSpectrumPropertiesFields(ListView A_0, ISpectrum A_1)
		{
			int num = 0;
			if (m_lineDictionary.TryGetValue("Min(X)", out num))
			{
				// X limits are shown in the spectrum's stored x unit, unlike the resolution row,
				// which uses the user's unit.
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatValue((float)A_1.XMin, A_1.xAxisUnit));
			}
			if (m_lineDictionary.TryGetValue("Max(X)", out num))
			{
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatValue((float)A_1.XMax, A_1.xAxisUnit));
			}
			string text;
			if (m_lineDictionary.TryGetValue("Spectrum Length", out num))
			{
				uint length = A_1.Length;
				// Length prints as a plain integer with the captured number format.
				this.UpdateField(A_0, num, length.ToString("D", m_numberFormat));
			}
			if (m_lineDictionary.TryGetValue("Min(Y)", out num))
			{
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatValue((float)A_1.YMin, A_1.yAxisUnit));
			}
			if (m_lineDictionary.TryGetValue("Max(Y)", out num))
			{
				this.UpdateField(A_0, num, FTSCommon.NumberFormat.FormatValue((float)A_1.YMax, A_1.yAxisUnit));
			}
			if (m_lineDictionary.TryGetValue("Saturated?", out num))
			{
				if (A_1.IsSaturated)
				{
					text = "Yes";
				}
				else
				{
					text = "No";
				}
				this.UpdateField(A_0, num, text);
			}
		}

		#endregion
	}
}
