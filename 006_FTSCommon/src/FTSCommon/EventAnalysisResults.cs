using System;
using System.Linq;

namespace FTSCommon
{
    /// <summary>
    /// Base for peak and valley style results: parallel arrays indexed by event, of which only the
    /// first Number entries hold valid data; the array length is capacity.
    /// </summary>
    public abstract class ExtremePointAnalysisResult : AnalysisData
    {
        public double[] Position;
        public double[] Width;
        public double[] LeftPt;
        public double[] RightPt;
        public double threshold;
        public double minPeakHeight_dB;
        public int analyzedTrace;
        public int Number;
        public AtmosphericEnvironment SpectrumEnvironment;

        /// <summary>
        /// Allocates all four arrays with the same capacity; Number starts at 0, so no entry counts
        /// as valid until an analysis fills them and sets Number.
        /// </summary>
        public ExtremePointAnalysisResult(int length)
        {
            this.Position = new double[length];
            this.Width = new double[length];
            this.LeftPt = new double[length];
            this.RightPt = new double[length];
            this.Number = 0;
            this.analyzedTrace = 0;
            // No units until a search gives the results those of its data.
            this.m_xAxisUnit = new Unit_No_Unit();
            this.m_yAxisUnit = new Unit_No_Unit();
        }

        /// <summary>
        /// Deep copy: arrays are cloned, not shared, so later unit changes on the copy leave the
        /// source untouched. A null source leaves every field at its default, with null arrays.
        /// SpectrumEnvironment is not copied.
        /// </summary>
        public ExtremePointAnalysisResult(ExtremePointAnalysisResult peaks)
        {
            if (null != peaks)
            {
                this.Number = peaks.Number;
                this.analyzedTrace = peaks.analyzedTrace;
                this.threshold = peaks.threshold;
                this.minPeakHeight_dB = peaks.minPeakHeight_dB;
                this.Position = new double[peaks.Position.Length];
                this.Width = new double[peaks.Width.Length];
                this.LeftPt = new double[peaks.LeftPt.Length];
                this.RightPt = new double[peaks.RightPt.Length];

                Array.Copy(peaks.Position, this.Position, peaks.Position.Length);
                Array.Copy(peaks.Width, this.Width, peaks.Width.Length);
                Array.Copy(peaks.LeftPt, this.LeftPt, peaks.LeftPt.Length);
                Array.Copy(peaks.RightPt, this.RightPt, peaks.RightPt.Length);

                // Units are copied so that changing the unit of one result never changes the unit
                // object held by the other.
                this.m_xAxisUnit = peaks.m_xAxisUnit.Copy();
                this.m_yAxisUnit = peaks.m_yAxisUnit.Copy();
            }
        }

        /// <summary>
        /// Leaves the arrays null; Clear, GetArrayValue and ClearArray all tolerate null arrays for
        /// this case.
        /// </summary>
        public ExtremePointAnalysisResult()
        {
        }

        // ****** Public methods ******** //
        /// <summary>
        /// Clears arrays and resets count to 0
        /// </summary>
        public override void Clear()
        {
            // Zeroes the whole capacity, not only the first Number entries, so stale values beyond
            // Number cannot reappear if Number later grows.
            int num;
            if (null != this.Position)
            {
                for (num = 0; num < this.Position.Length; ++num)
                {
                    this.Position[num] = 0.0;
                }
            }
            if (null != this.Width)
            {
                for (num = 0; num < this.Width.Length; ++num)
                {
                    this.Width[num] = 0.0;
                }
            }
            if (null != this.LeftPt)
            {
                for (num = 0; num < this.LeftPt.Length; ++num)
                {
                    this.LeftPt[num] = 0.0;
                }
            }
            if (null != this.RightPt)
            {
                for (num = 0; num < this.RightPt.Length; ++num)
                {
                    this.RightPt[num] = 0.0;
                }
            }
            this.Number = 0;
            this.analyzedTrace = 0;
        }

        /// <summary>
        /// Select the x-axis unit to be used in all AnalysisResults related
        /// to this class, including all calculated values. 
        /// Decides if the unit is allowed.
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        /// <param name="env">Information about transmission media etc.</param>
        public override void SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env)
        {
            // A null unit, a non x-axis unit or the current unit leaves everything unchanged.
            if (null != (object)newUnit && this.CanChangeToThisXAxisUnit(newUnit))
            {
                // The first environment given is kept for all later conversions; a later env
                // argument is ignored once SpectrumEnvironment is set, so repeated conversions
                // stay consistent with each other.
                if (null == this.SpectrumEnvironment)
                    SpectrumEnvironment = env ?? new AtmosphericEnvironment();

                // Only the first Number entries are converted; entries beyond Number keep values
                // in the old unit.
                for (int i = 0; i < Number; ++i)
                {
                    this.Position[i] = newUnit.ConvertValueTo(
                        this.Position[i], this.m_xAxisUnit, this.SpectrumEnvironment);

                    double leftBorder = newUnit.ConvertValueTo(
                        this.LeftPt[i], this.m_xAxisUnit, this.SpectrumEnvironment);

                    double rightBorder = newUnit.ConvertValueTo(
                        this.RightPt[i], this.m_xAxisUnit, this.SpectrumEnvironment);

                    // Converting between reciprocal units such as wavelength and wavenumber
                    // reverses the order of the borders, so they are re-sorted. For example,
                    // borders 1549 and 1551 nm become about 6447.4 and 6455.8 cm-1, with the
                    // larger wavelength now giving the smaller value. Width is recomputed from the
                    // sorted borders, so it stays non-negative.
                    this.LeftPt[i] = Math.Min(leftBorder, rightBorder);
                    this.RightPt[i] = Math.Max(leftBorder, rightBorder);
                    this.Width[i] = this.RightPt[i] - this.LeftPt[i];
                }

                // Set only after the loop, because every conversion above has to read the old unit
                // from m_xAxisUnit.
                this.m_xAxisUnit = newUnit;
            }
        }
        /// <summary>
        /// same as SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env),
        /// but using default AtmosphericEnvironment, if newUnit is allowed
        /// <see cref="FTSCommon.Unit"/>
        /// <see cref="AtmosphericEnvironment"/>
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetXAxisUnit(Unit newUnit)
        {
            if (null != (object)newUnit)
            {
                this.SetXAxisUnit(newUnit, new AtmosphericEnvironment());
            }
        }

        // ************************************************* //
        // ******     Protected Methods inherited     ****** //
        // ******         by EventAnalysis              ****** //
        // ************************************************* //
        protected double GetArrayValue(double[] dArray, int idx)
        {
            // Indices at or beyond Number return 0.0 even when they lie inside the array, so
            // callers never see stale or unfilled capacity.
            if (null != dArray && idx >= 0 && idx < Number)
            {
                return dArray[idx];
            }
            return 0.0;
        }

        protected void ClearArray(double[] data)
        {
            if (null != data)
            {
                for (int k = 0; k < data.Length; ++k)
                {
                    data[k] = 0.0;
                }
            }
        }

        /// <summary>
        /// Changes the "unit" of the array to the given value.
        /// For this an "intelligent" convert function is used.
        /// </summary>
        /// <param name="data">Array of values</param>
        /// <param name="newUnit">new unit</param>
        protected void SetYAxisUnit(double[] data, Unit newUnit)
        {
            // Only the first Number entries are converted. A default environment is used, so y
            // conversions do not depend on SpectrumEnvironment.
            if (null != (object)newUnit && null != data && newUnit.ToInt() != this.m_yAxisUnit.ToInt())
            {
                var env = new AtmosphericEnvironment();
                for (int i = 0; i < this.Number; ++i)
                {
                    data[i] = newUnit.ConvertValueTo(data[i], this.m_yAxisUnit, env);
                }
                this.m_yAxisUnit = newUnit;
            }
        }

        /// <summary>
        /// Requires a real change: asking for the current unit returns false, which makes callers
        /// skip conversion instead of converting a value onto itself.
        /// </summary>
        protected bool CanChangeToThisXAxisUnit(Unit newUnit)
        {
            //currently no checks for x-axis compatiblity;
            //all x-axis units are allowed
            if (null == (object)newUnit)
            {
                return false;
            }
            if (!this.IsXAxisUnit(newUnit))
            {
                return false;
            }
            // Units are compared by their integer code, not by reference, so two separate
            // instances of the same unit count as equal.
            return newUnit.ToInt() != this.m_xAxisUnit.ToInt();

        }
    }


    #region Events

    /// <summary>
    /// Storage for OSNR analysis results.
    /// </summary>
    [AnalysisOutputClass("OSNR Analysis")]
    public class OSNRData : ExtremePointAnalysisResult
    {
        public double[] Noise_dBm;
        public double[] Power_dBm;
        public double[] OSNR_dB;
        /// <summary>
        /// Holds two values per peak, at indices 2*i and 2*i+1; NA_Level has the same layout.
        /// </summary>
        public double[] NA_Pos;
        public double[] NA_Level;


        /// <summary>
        /// Copies the first peaks.Number entries of the peak geometry and units from a peak result.
        /// The environment is cloned so the two results do not share it. A null peaks throws before
        /// the base constructor runs.
        /// </summary>
        public OSNRData(PeakTrackData peaks)
            : base(peaks.Number)
        {
            this.Description = "OSNR_Analysis_Result";
            this.AllocateArrays(peaks.Number);

            this.m_yAxisUnit = new Unit_Y_dBm();

            // The unit instance is shared with peaks, not copied.
            this.m_xAxisUnit = peaks.xAxisUnit;
            this.Number = peaks.Number;
            this.analyzedTrace = peaks.analyzedTrace;

            this.threshold = peaks.threshold;
            this.minPeakHeight_dB = peaks.minPeakHeight_dB;
            TimeStamp = peaks.TimeStamp;

            var env = peaks.SpectrumEnvironment;
            if (null != env)
                this.SpectrumEnvironment = new AtmosphericEnvironment(env);

            for (int i = 0; i < this.Number; ++i)
            {
                this.Position[i] = peaks.Position[i];
                this.LeftPt[i] = peaks.LeftPt[i];
                this.RightPt[i] = peaks.RightPt[i];
                this.Width[i] = peaks.Width[i];
            }
        }

        public OSNRData(int numberOfPeaks)
            : base(numberOfPeaks)
        {
            this.Description = "OSNR_Analysis_Result";
            this.AllocateArrays(numberOfPeaks);

            this.m_yAxisUnit = new Unit_Y_dBm();
        }

        // ****** Public methods ******** //
        /// <summary>
        /// Clears arrays and resets count to 0
        /// </summary>
        public override void Clear()
        {
            // Noise_dBm is used as the marker that the arrays were allocated; if it is null,
            // nothing is cleared, including Number.
            if (null != this.Noise_dBm)
            {
                this.ClearArray(this.Noise_dBm);
                this.ClearArray(this.Power_dBm);
                this.ClearArray(this.OSNR_dB);
                this.ClearArray(this.NA_Pos);
                this.ClearArray(this.NA_Level);

                base.Clear();
            }
        }

        /// <summary>
        /// Select the x-axis unit to be used in all OSNR results.
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env)
        {
            // The unit is checked here before base.SetXAxisUnit changes m_xAxisUnit. After that
            // call the unit is already the new one, so oldUnit must be captured first to convert
            // NA_Pos.
            if (this.CanChangeToThisXAxisUnit(newUnit)
                && UnitProperties.IsLegalSpectrumXaxisUnit(newUnit))
            {
                var oldUnit = this.m_xAxisUnit.Copy();
                base.SetXAxisUnit(newUnit, env);

                //direct unit conversion 
                int num = 0;
                // Walks the NA_Pos pairs: loop pass n converts indices 2n and 2n+1. With Number =
                // 3 these are indices 0 to 5. NA_Pos needs 2*Number entries, as AllocateArrays
                // provides. NA_Level is not converted.
                if (0 < this.Number)
                {
                    int num2 = 0;
                    do
                    {
                        this.NA_Pos[num2] = newUnit.ConvertValueTo(
                            this.NA_Pos[num2], oldUnit, this.SpectrumEnvironment);

                        this.NA_Pos[num2 + 1] = newUnit.ConvertValueTo(
                            this.NA_Pos[num2 + 1], oldUnit, this.SpectrumEnvironment);

                        ++num;
                        num2 += 2;
                    }
                    while (num < this.Number);
                }
                this.m_xAxisUnit = newUnit;
            }
        }

        /// <summary>
        /// Everything is calculated in dB. The UnitProperties do only
        /// support a signed linear power unit and the unit dB, which is
        /// defined as unsigned. Therefor we cannot convert from dB.
        ///
        /// Do Nothing.
        /// </summary>
        public override void SetYAxisUnit(Unit newUnit)
        {
            // Values stay in dB, so any y-unit request is ignored.
            return;
        }

        public double get_PeakNoise(int idx) { return this.GetArrayValue(this.Noise_dBm, idx); }

        public double get_PeakHeight(int idx) { return this.GetArrayValue(this.Power_dBm, idx); }

        public double get_OSNR(int idx) { return this.GetArrayValue(this.OSNR_dB, idx); }


        /// <summary>
        /// The indexer is exposed as PeakPosition and returns 0.0 for any index at or beyond
        /// Number.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("PeakPosition")]
        [AnalysisResultArray("Peak Position", 65534u)]
        public double this[int idx] { get { return this.GetArrayValue(this.Position, idx); } }

        [AnalysisResultArrayLength("Number of Peaks Found")]
        public int PeakNum { get { return this.Number; } }

        private void AllocateArrays(int numberOfPeaks)
        {
            this.Noise_dBm = new double[numberOfPeaks];
            this.Power_dBm = new double[numberOfPeaks];
            this.OSNR_dB = new double[numberOfPeaks];

            // Two entries per peak, matching the pair layout of NA_Pos and NA_Level.
            int numberOfNAValues = numberOfPeaks * 2;
            this.NA_Pos = new double[numberOfNAValues];
            this.NA_Level = new double[numberOfNAValues];
        }
    }// class OSNRData

    /// <summary>
    /// Storage for peak-analysis results.
    /// </summary>
    [AnalysisOutputClass("Peak Track Analysis")]
    public class PeakTrackData : ExtremePointAnalysisResult
    {
        /// <summary>
        /// Kept in the current y-axis unit; SetYAxisUnit converts the first Number entries.
        /// </summary>
        public double[] Power;

        /// <summary>
        /// Distance between left and right intersection of -3 dB (unit as unit of spectrum x-axis)
        /// </summary>
        public double[] FWHM;

        /// <summary>
        /// "left" point of intersection of -3 dB (unit as unit of spectrum x-axis)
        /// </summary>
        public double[] LeftPt_3dB;

        /// <summary>
        /// "right" point of intersection of -3 dB (unit as unit of spectrum x-axis)
        /// </summary>
        public double[] RightPt_3dB;

        public PeakTrackData(int length)
            : base(length)
        {
            this.Description = "Peak_Track_Results";
            this.Power = new double[length];
            this.FWHM = new double[length];
            this.LeftPt_3dB = new double[length];
            this.RightPt_3dB = new double[length];
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="peaks">PeakTrackData object to be coppied</param>
        public PeakTrackData(PeakTrackData peaks)
            : base(peaks)
        {
            this.Description = peaks.Description;
            this.Power = new double[peaks.Power.Length];
            this.FWHM = new double[peaks.FWHM.Length];
            this.LeftPt_3dB = new double[peaks.LeftPt_3dB.Length];
            this.RightPt_3dB = new double[peaks.RightPt_3dB.Length];

            Array.Copy(peaks.Power, this.Power, peaks.Power.Length);
            Array.Copy(peaks.FWHM, this.FWHM, peaks.FWHM.Length);
            Array.Copy(peaks.LeftPt_3dB, this.LeftPt_3dB, peaks.LeftPt_3dB.Length);
            Array.Copy(peaks.RightPt_3dB, this.RightPt_3dB, peaks.RightPt_3dB.Length);
        }

        public PeakTrackData()
        {
            this.Description = "Peak_Track_Results";
        }

        // ****** Public methods ******** //
        /// <summary>
        /// Clears arrays and resets count to 0
        /// </summary>
        public override void Clear()
        {
            this.ClearArray(Power);
            this.ClearArray(FWHM);
            this.ClearArray(LeftPt_3dB);
            this.ClearArray(RightPt_3dB);
            base.Clear();
        }

        /// <summary>
        /// Select the x-axis unit to be used in all PeakTrackData results.
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env)
        {
            // oldUnit must be copied before base.SetXAxisUnit overwrites m_xAxisUnit; the -3 dB
            // points are converted from it afterwards.
            if (this.CanChangeToThisXAxisUnit(newUnit))
            {
                //copy old unit for conversions
                var oldUnit = this.m_xAxisUnit.Copy();

                //call base class function to do most of the work
                base.SetXAxisUnit(newUnit, env);


                double tmp1;
                double tmp2;
                for (int i = 0; i < Number; ++i)
                {
                    tmp1 = newUnit.ConvertValueTo(LeftPt_3dB[i], oldUnit,
                           SpectrumEnvironment);

                    tmp2 = newUnit.ConvertValueTo(RightPt_3dB[i], oldUnit,
                           SpectrumEnvironment);

                    // Sorted again because reciprocal units reverse the order, which keeps FWHM
                    // non-negative.
                    LeftPt_3dB[i] = Math.Min(tmp1, tmp2);
                    RightPt_3dB[i] = Math.Max(tmp1, tmp2);
                    FWHM[i] = RightPt_3dB[i] - LeftPt_3dB[i];

                }//for loop

                this.m_xAxisUnit = newUnit;
            }
        }//SetXAxisUnit

        /// <summary>
        /// Select the y-axis unit to be used in all PeakTrackData results.
        /// </summary>
        /// <param name="newUnit">Desired x axis unit</param>
        public override void SetYAxisUnit(Unit newUnit)
        {
            this.SetYAxisUnit(this.Power, newUnit);
        }

        public double get_PeakHeight(int idx) { return this.GetArrayValue(this.Power, idx); }

        public double get_PeakPosition(int idx) { return this.GetArrayValue(this.Position, idx); }

        public double get_PeakWidth(int idx) { return this.GetArrayValue(this.Width, idx); }

        [System.Runtime.CompilerServices.IndexerName("PeakFWHM")]
        [AnalysisResultArray("Peak FWHM", 65534u)]
        public double this[int idx] { get { return this.GetArrayValue(this.FWHM, idx); } }

        [AnalysisResultArrayLength("Number of Peaks Found")]
        public int PeakNum { get { return this.Number; } }
    }// class PeakTrackData

    /// <summary>
    /// Storage for power analysis results.
    /// </summary>
    [AnalysisOutputClass("Power Analysis")]
    public class PowerData : AnalysisData_SpectrumXAxisRange
    {
        public enum PowerCalculationFailureReason
        {
            PFAIL_NO_ERROR = 0,
            PFAIL_NO_DATA,
            PFAIL_TRACE_NOT_SPECTRUM,
            PFAIL_EMPTY_INTERVAL,
            PFAIL_UNIT_CONVERSION_EXCEPTION,
            PFAIL_OTHER_EXCEPTION,
        }




        /// <summary>
        /// Holds a single value. If a unit conversion fails, this is reset to 0, so a 0 can also
        /// mean a failure.
        /// </summary>
        [AnalysisResult("Calculated Power", 65535u)]
        public double Power;

        [AnalysisResult("Is the Interferogram Saturated", 0u)]
        public bool saturatedInterferogram;

        [AnalysisResult("Apodization Power Compensation Factor Applied", 0u, Debug = true)]
        public double ApodizationPowerCompensation;

        [AnalysisResult("Interferogram Offset", 0u, Debug = true)]
        public double InterferogramOffset;

        /// <summary>
        /// If Power is 0 this may contain a hint at what went wrong,
        /// if no failure occured this will be PFAIL_NO_ERROR;
        /// </summary>
        public PowerCalculationFailureReason errorReason;

        public PowerData()
        {
            this.Description = "Power_Analysis_Results";
            // errorReason is left at its default value of PFAIL_NO_ERROR.
            this.saturatedInterferogram = false;
        }

        /// <summary>
        /// Resets only the power figures and the x range; saturatedInterferogram,
        /// InterferogramOffset, errorReason and the unit keep their values.
        /// </summary>
        public override void Clear()
        {
            this.Power = 0;
            this.xMin = 0;
            this.xMax = 0;
            this.ApodizationPowerCompensation = 0.0;
        }

        /// <summary>
        /// Expects newTtype to be a unit that extends UnitProperties.PhysicalQuentityType.Power.
        /// i.e. { Unit_Y_mW, Unit_Y_W, Unit_Y_dBm }
        /// </summary>
        /// <param name="newUnit">Must be a power unit</param>
        public override void SetYAxisUnit(Unit newUnit)
        {
            if (UnitProperties.IsLegalSpectrumYaxisUnit(newUnit))
            {
                var atmosphericEnvironment = new AtmosphericEnvironment();

                // Uses a reference comparison, so an equal but separate unit instance still goes
                // through a conversion from the current unit.
                if (!ReferenceEquals(newUnit, this.m_yAxisUnit))
                {
                    try
                    {
                        this.Power = newUnit.ConvertValueTo(
                                this.Power, this.m_yAxisUnit.ToInt(), atmosphericEnvironment);
                    }
                    catch (ConversionException)
                    {
                        // silently reset power value to 0
                        this.Power = 0;
                    }

                    this.m_yAxisUnit = newUnit;
                }
            }
        }
    }// class PowerData

    /// <summary>
    /// Storage for statistics analysis results.
    /// </summary>
    [AnalysisOutputClass("Statistics Analysis")]
    public class StatisticsData : AnalysisData_ArrayDataRange
    {
        [AnalysisResult("Mean Value", 65535u)] 
        public double mean;

        [AnalysisResult("Variance", 0u)] 
        public double variance;

        [AnalysisResult("Standard Deviation", 65535u)] 
        public double standardDeviation;

        [AnalysisResult("Number of Values", 0u)] 
        public uint numberOfValues;

        [AnalysisResult("Weighted Average", 65534u)] 
        public double weightedAverage;

        [AnalysisResult("Min Value", 65535u)] 
        public double minValue;

        [AnalysisResult("Max Value", 65535u)] 
        public double maxValue;

        [AnalysisResult("Root Mean Square", 65535u)] 
        public double RMS;

        /// <summary>
        /// The number of values in the array data range,
        /// including NaN values.
        /// </summary>
        [AnalysisResult("Spectrum Length", 9u, Debug = true)] 
        public uint fullSpectrumLength;

        /// <summary>
        /// The number of values in the spectrum, that are not NaN (not a number),
        /// and therefore considered in all the calculations of this class.
        /// </summary>
        public uint validValueNum;

        /// <summary>
        /// If the analysed data array range contains NaNs, these
        /// are not considered in any of the calculations. If there
        /// where such NaNs present, this flag is set to true.
        /// </summary>
        [AnalysisResult("Data contains NaN", 0u)] 
        public bool containsNaN;

        /// <summary>
        /// If the analysed data array range contains "infinite" numbers, 
        /// these are not considered in any of the calculations. 
        /// If there where such infinite numbers present, 
        /// this flag is set to true (assuming this flag was initialised to false).
        /// </summary>
        /// <see cref="System.Double.IsInfinity"></see>
        [AnalysisResult("Data contains Infinite Values", 0u)] 
        public bool containsInf;

        /// <summary>
        /// Clear here sets every statistic to zero; xMin and xMax keep their defaults.
        /// </summary>
        public StatisticsData()
        {
            this.Description = "Statistics_Analysis_Results";
            this.Clear();
        }

        /// <summary>
        /// Explicitely avoid clearing xMin and xMax, because they
        /// contain an information important for the AnalysisInstance
        /// and are usually not changed.
        /// </summary>
        public override void Clear()
        {
            this.mean = 0;
            this.variance = 0;
            this.standardDeviation = 0;
            this.numberOfValues = 0;
            this.weightedAverage = 0;
            this.minValue = 0;
            this.maxValue = 0;
            this.RMS = 0;

            this.fullSpectrumLength = 0;
            this.validValueNum = 0;

            this.containsNaN = false;
            this.containsInf = false;
        }

        /// <summary>
        /// Only the unit label changes; stored values are not converted. A null newUnit throws.
        /// </summary>
        public override void SetYAxisUnit(Unit newUnit)
        {
            //don't know how to convert from/to db or linear units
            this.m_yAxisUnit = newUnit.Copy();
        }
    }//class StatisticsData

    /// <summary>
    /// Stores chromaticity analysis results.
    /// </summary>
    [AnalysisOutputClass("Chromaticity Analysis")]
    public class ColorData : AnalysisResult
    {
        public enum ColorCalculationFailureReason
        {
            CFAIL_NO_ERROR = 0,
            CFAIL_NO_DATA,
            CFAIL_NO_DATA_ABOVE_THRESHOLD,
            CFAIL_TRACE_NOT_SPECTRUM,
            CFAIL_TRACE_NOT_VISIBLE_SPECTRUM,
            CFAIL_UNIT_CONVERSION_EXCEPTION,
            CFAIL_OTHER_EXCEPTION,
        }
        [AnalysisResult("Chromaticity x", 0u)]
        public float CIE1932_x;

        [AnalysisResult("Chromaticity y", 0u)]
        public float CIE1932_y;

        [AnalysisResult("Chromaticity z", 0u)]
        public float CIE1932_z;

        [AnalysisResult("Main Wavelength", 5u)]
        public float mainWavelength_nm;

        [AnalysisResult("Color Purity", 32775u)]
        public float colorPurity;

        [AnalysisResult("Correlated Color Temperature", 32779u)]
        public float correlatedColorTemperature;

        /// <summary>
        /// If the analysis result describes some failed calculation,
        /// this may contain a hint at what went wrong,
        /// if no failure occured this will be CFAIL_NO_ERROR;
        /// </summary>
        public ColorCalculationFailureReason errorReason;

        /// <summary>
        /// Uses -1 as the "not computed" marker, since none of these values can validly be
        /// negative. ColorData has no constructor that calls Clear, so a new object holds zeros
        /// until Clear runs.
        /// </summary>
        public void Clear()
        {
            this.CIE1932_x = -1;
            this.CIE1932_y = -1;
            this.CIE1932_z = -1;
            this.mainWavelength_nm = -1;
            this.colorPurity = -1;
            this.correlatedColorTemperature = -1;
            this.errorReason = ColorCalculationFailureReason.CFAIL_NO_ERROR;
        }
    }//class ColorData
    #endregion
}
