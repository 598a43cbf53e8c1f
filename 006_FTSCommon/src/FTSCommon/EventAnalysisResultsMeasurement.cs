using System;
using System.Collections.Generic;

namespace FTSCommon
{
	#region Measurement Results

	[AnalysisOutputClass("Signal Analysis", InputCategory = 2u,
		InputType=typeof(IInterferogramAcquisitionDevice))]
    public class DetectorSignalData:AnalysisResultFromSpectrumDevice
    {
        [AnalysisResult("Location of maximum interferogram amplitude", 1u)]
        public double MaxPeakToPeakPosition_cm;

        [AnalysisResult("Maximum Interferogram Amplitude in Counts",
            32770u)]
        public double MaxPeakToPeakSignal_counts;

        [AnalysisResult("Maximum Interferogram Amplitude in Percent",
        32775u)]
        public double MaxPeakToPeakSignal_percent;

        [AnalysisResult("Last Gain Level Used", 0u)]
        public double LastUsedGainLevel;

        [AnalysisResult("Gain Level For Next Acquisition", 0u)]
        public double NextGainLevel;

        /// <summary>
        /// Resets the unit-free measurement values only; NextGainLevel is kept and carries the next
        /// acquisition setting across a clear.
        /// </summary>
        public override void Clear()
        {
            this.MaxPeakToPeakPosition_cm = 0.0;
            this.MaxPeakToPeakSignal_counts = 0.0;
            this.MaxPeakToPeakSignal_percent = 0.0;
            this.LastUsedGainLevel = 0.0;
            this.AnalyzedDevice = "";
        }

    }//class DetectorSignalData

    [AnalysisOutputClass("Wavelength Meter Analysis", 
		InputCategory = 2u,
		InputType = typeof(IInterferogramAcquisitionDevice))]
    public class WavemeterData:AnalysisResultFromSpectrumDevice
    {
        [AnalysisResult("Wavelength Meter Value", 65534u)]
        public double value;

        [AnalysisResult("Wavelength Meter Value Uncertainty", 65534u)]
        public double valueError;

        [AnalysisResult("Wavelength Meter Value in wave numbers", 2u)]
        public double value_wavenumber;

        [AnalysisResult("Wavelength Meter Value Uncertainty in wave numbers", 2u)]
        public double valueError_wavenumber;

        [AnalysisResult("Number of Averaged Values", 0u)]
        public uint averageNum;
        /// <summary>
        /// Error flags that provide additional information if an error occurred during measurement.
        /// 
        /// 0: All fine. 
        /// In case of previous error: Previous error vanished
        /// 
        /// 1: Interferogram too small. (maximum signal level &lt; threshold)                 
        /// 
        /// 2: Interferogram too noisy. (no regular phase)                           
        /// 
        /// 3: Interferogram distorted. E.g. the signal oscillates faster than the Nyquist frequency of the 
        ///    detector and therefore appears like a sine with another frequency. 
        /// 
        /// 4: Interferogram has not expected form either by wrong phase, or interrupt like jitter of the signal.  
        ///    Due to this the signal looks again like a sine with a wrong frequency which has nothing to do 
        ///    with the laser frequency. 
        /// 
        /// 5: Interferogram contains rising or falling edge. 
        /// 
        /// 6: Moiré fringes in the interferogram.                                   
        /// 
        /// 7: Result is unstable. I.e. the standard deviation of the Fourier transformation maximum increases.
        ///    The result may still be OK but one should take a break. 
        /// 
        /// 8: Interferometer not moving. 
        /// 
        /// 9: Interferometer fringe directly connected with fring 0. (VISA yield 0 before connection)
        /// </summary>
        public uint errorFlag;

        public ValueHistory history_wavenumberValues = new ValueHistory();

        /// <summary>
        /// history_wavenumberValues and the unit are kept.
        /// </summary>
        public override void Clear()
        {
            this.value = 0d;
            this.valueError = 0d;
            this.averageNum = 0u;

            this.value_wavenumber = 0d;
            this.valueError_wavenumber = 0d;
            this.errorFlag = 0u;
            this.AnalyzedDevice = "";
        }

        /// <summary>
        /// Select the x-axis unit to be used in all WavemeterData results.
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env)
        {
            // Uses a reference comparison, so an equal but separate unit instance is converted
            // again. The stored wavenumber values are the source for every conversion, which means
            // repeated conversions do not build up rounding error.
            if (!ReferenceEquals(newUnit, this.m_xAxisUnit) 
				&& UnitProperties.IsLegalSpectrumXaxisUnit(newUnit))
            {
                double value = 0;
                // A zero wavenumber is taken to mean "no result yet": only the unit is switched,
                // because converting 0 into a reciprocal unit would be meaningless.
                if (Math.Abs(this.value_wavenumber) < Double.Epsilon)
                {
                    //seems like an uninitialized result oject
                    this.m_xAxisUnit = newUnit;
                }
                else
                {
                    // The error is converted as half the span between value+error and value-error. In a
                    // reciprocal unit the sign flips, so Abs is used. For example, 6451.6 ± 0.1
                    // cm-1 gives about 1550.0 nm ± 0.024 nm.
                    double subtractedErr = newUnit.ConvertValueTo(
                        this.valueError_wavenumber + this.value_wavenumber, 2, env);

                    double addedErr 
                        = newUnit.ConvertValueTo(this.value_wavenumber - this.valueError_wavenumber, 
                                                 2, env);
                    this.valueError = Math.Abs(addedErr - subtractedErr) / 2.0;
                    this.value = newUnit.ConvertValueTo(this.value_wavenumber, 2, env);
					
										
					// The two lists are walked in step and are expected to have equal length; a
					// shorter error list throws. A null history also throws when the value is
					// non-zero.
					LinkedListNode<double> valueIt = this.history_wavenumberValues.values.First;
					LinkedListNode<double> errorIt = this.history_wavenumberValues.errors.First;
					for (int k = 0; k < this.history_wavenumberValues.values.Count; ++k)
					{
						value = valueIt.Value;
						double error = errorIt.Value;
						subtractedErr = newUnit.ConvertValueTo(
							error + value, 2, env);
						addedErr = newUnit.ConvertValueTo(
							value - error, 2, env);

						valueIt = valueIt.Next;
						errorIt = errorIt.Next;
					}
                    this.m_xAxisUnit = newUnit;
                }
            }
        }

        /// <summary>
        /// same as SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env),
        /// but using default AtmosphericEnvironment.
        /// <see cref="FTSCommon.Unit"/>
        /// <see cref="AtmosphericEnvironment"/>
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetXAxisUnit(Unit newUnit)
        {
            if (UnitProperties.IsLegalSpectrumXaxisUnit(newUnit))
            {
                var env = new AtmosphericEnvironment();
                this.SetXAxisUnit(newUnit, env);
            }
        }
    }//class WavemeterData

    [AnalysisOutputClass("Coherence Length Analysis",
		InputCategory = 2u,
		InputType = typeof(IInterferogramAcquisitionDevice))]
    public class CoherenceLengthData:AnalysisResultFromSpectrumDevice
    {
        [AnalysisResult("Coherence Length", 1u)]
        public double value_cm;

        [AnalysisResult("Coherence Length Uncertainty", 1u)]
        public double valueError_cm;

        [AnalysisResult("Coherence Length Longer than Maximum Measurable Value", 0u)]
        public bool limitedByInterferometer;

        [AnalysisResult("Number of Averaged Values", 0u)]
        public uint averageNum;

        /// <summary>
        /// Error flags that provide additional information if an error occurred during measurement.
        /// 
        /// 0:  All fine.
        ///     In case of previous error: Previous error vanished
        /// 
        /// 1:  Interferogram too noisy: could not find a maximum in the interferogram 
        ///              or some other error occurred while calculating the second-order coherence.
        /// 
        /// 2:  Calculated value lies outside the maximum measurable interval, 
        ///              therefore coherence length is limited by the interferometer 
        ///              (in this case valueOutsideRange is TRUE).
        /// 
        /// 3:  Interferogram too small: Maximum signal amplitude &lt; 2500 digits.                
        /// 
        /// 4:  Interferogram distorted by nonlinear dependence of the interferometer position
        ///              on time (speed).                                            
        /// 
        /// 5:  Interferogram distorted: the signal oscillates faster than the Nyquist frequency 
        ///              of the detector and therefore appears like a sine with another frequency.  
        /// 
        /// 6:  Interferogram distorted. The  signal looks like a sine with a wrong frequency 
        ///              which has nothing to do with the laser frequency. 
        /// 
        /// 7:  Interferogram distorted by edges.                                 
        /// 
        /// 8:  Interferogram influenced by Moiré fringes.                            
        /// 
        /// 9:  Result is unstable. E.g. the standard deviation of the Fourier transformation 
        ///              maximum increases. The result may be still OK but one should take a break. 
        /// 
        /// A:  Error in temperature sensor internal electronics. Serial interface maiylbe broken.
        /// </summary>
        public uint errorFlag;

        public ValueHistory history_length_cm = new ValueHistory();

        public CoherenceLengthData()
        {
            Clear();
        }

        public override void Clear()
        {
            this.value_cm = 0d;
            this.valueError_cm = 0d;
            this.averageNum = 0;
            // The coherence length is always stored in cm, so a clear also returns the unit to cm.
            this.m_xAxisUnit = new Unit_X_cm();
            this.errorFlag = 0u;
            this.AnalyzedDevice = "";
        }
    }//class CoherenceLengthData
	#endregion
}
