/*
 * Turns a per-pixel user curve into a working amplitude-correction curve and serves it per index,
 * or a constant 1 while correction is off. The curve is nonzero only inside a pixel window chosen
 * by one of two modes. In NoiseAmplification, the window grows outward from the pixel at
 * CenterWavelength until a ratio test against 10^(NoiseAmplificationValue/10) stops it. In
 * WavelengthRange, it spans the pixels at the min and max limits. The limit, centre and noise
 * setters rebuild the shared curve only while their mode is active, and switching modes rebuilds
 * it for the new mode.
 */
using System;
using System.Runtime.InteropServices;
using FTSCommon;

namespace Plugin_CCS
{
    public class CCSSpectrumCalculator
    {
        // Members:
        public enum AMPL_CORR_SETUP_MODE
        {
            NoiseAmplification = 0,
            WavelengthRange = 1
        };

        /// <summary>
        /// Must equal the enum's member count. TryParseAmplCorrSetupMode tries mode numbers from 0
        /// up to this value minus one.
        /// </summary>
        public const uint NumberOfAmplCorrSetupMode = 2;

        bool m_bEnableAmplitudeCorrection;
        /// <summary>
        /// Points to GetAmplitudeCorrectionOff or GetAmplitudeCorrectionOn, swapped by
        /// EnableAmplitudeCorrection, so a lookup needs no branch on the flag.
        /// </summary>
        GetAmplitudeCorrectionDelegate m_GetAmplitudeCorrectionDelegate;

        uint m_CCS_SERIES_NUM_PIXELS;
        /// <summary>
        /// Kept by reference, not copied, and only read here. Its length bounds the scan in
        /// FindIndexForWaveLength.
        /// </summary>
        double[] m_pUserAmplitudeCorrectionData;
        double[] m_pCurrentAmplitudeCorrectionData;
        double[] m_pWavelengthData;
        AMPL_CORR_SETUP_MODE m_AmplCorrSetupMode;

        double m_NoiseAmplificationValueWlRange;
        double m_MinWavelengthLimitAmplCorr;
        /// <summary>
        /// Pixel indices that FindIndexForWaveLength returns for the two limits. The
        /// WavelengthRange window and m_NoiseAmplificationValueWlRange are built from them.
        /// </summary>
        uint m_MinWavelengthLimitAmplCorrIndex;
        double m_MaxWavelengthLimitAmplCorr;
        uint m_MaxWavelengthLimitAmplCorrIndex;
        double m_NoiseAmplificationValue;
        double m_CenterWavelength;
        double m_ResultingMinWavelength;
        double m_ResultingMaxWavelength;

        delegate double GetAmplitudeCorrectionDelegate(uint index);
             
        // Lifecycle
        public CCSSpectrumCalculator(uint ccsNumberOfPixels, double[] pUserAmplitudeCorrectionData,
            double[] pWavelengthData, double minWavelengthDevice, double maxWavelengthDevice)
        {
            if (ccsNumberOfPixels == 0)
            {
                throw new ArgumentOutOfRangeException("ccsNumberOfPixels must be higher than 0!");
            }
            m_CCS_SERIES_NUM_PIXELS = ccsNumberOfPixels;

            if (null == pUserAmplitudeCorrectionData)
            {
                throw new ArgumentNullException("CCSSpectrumCalculator::CCSSpectrumCalculator called with a null pointer pUserAmplitudeCorrectionData. ");
            }
            m_pCurrentAmplitudeCorrectionData = new double[ccsNumberOfPixels];

            if (null == pWavelengthData)
            {
                throw new ArgumentNullException("CCSSpectrumCalculator::SetWavelengthData called with a null pointer pWavelengthData. ");
            }
            m_pWavelengthData = pWavelengthData;

            m_pUserAmplitudeCorrectionData = pUserAmplitudeCorrectionData;
            // Correction starts off, so GetAmplitudeCorrectionForIndex returns 1 until
            // EnableAmplitudeCorrection is set true.
            m_GetAmplitudeCorrectionDelegate = GetAmplitudeCorrectionOff;
            m_AmplCorrSetupMode = AMPL_CORR_SETUP_MODE.NoiseAmplification;

            // A minimum of exactly 0 passes. The min setter then sees no change from the field's
            // default 0 and leaves the min index at its default 0.
            if (minWavelengthDevice < 0)
            {
                throw new ArgumentOutOfRangeException("minWavelengthDevice must be higher than 0!");

            }
            else if (minWavelengthDevice >= maxWavelengthDevice)
            {
                throw new ArgumentOutOfRangeException("minWavelengthDevice must be lower than maxWavelengthDevice!");
            }

            // The limits are set through the properties so their pixel indices are computed. The
            // min setter runs while the max index is still 0, so the max setter has to follow it.
            MinWavelengthLimitAmplCorr = minWavelengthDevice;
            MaxWavelengthLimitAmplCorr = maxWavelengthDevice;
            // Assigned to the field, not the property, so no window is computed here. The
            // CenterWavelength assignment below does that.
            m_NoiseAmplificationValue = 1.0;
            double temp = m_MinWavelengthLimitAmplCorr;
            // The centre is the midpoint of the limits, e.g. 200 and 1000 give 600. Because min is
            // at least 0 and below max, the midpoint is above the field's initial 0, so the setter
            // always runs and builds the first curve in NoiseAmplification mode.
            CenterWavelength = (m_MaxWavelengthLimitAmplCorr - temp) * 0.5 + temp;
        }

        // Accessor:
        public bool EnableAmplitudeCorrection
        {
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return (this.m_bEnableAmplitudeCorrection);
            }
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {
                if (m_bEnableAmplitudeCorrection == value)
                {
                    return;
                }

                m_bEnableAmplitudeCorrection = value;
                if (value)
                {
                    m_GetAmplitudeCorrectionDelegate = GetAmplitudeCorrectionOn;
                }
                else
                {
                    m_GetAmplitudeCorrectionDelegate = GetAmplitudeCorrectionOff;
                }
            }
        }

        // Accessor:
        public AMPL_CORR_SETUP_MODE AmplCorrSetupMode
        {
            get
            {
                return m_AmplCorrSetupMode;
            }
            set
            {
                uint nMinWlIndex;
                uint nMaxWlIndex;
                // Switching modes rebuilds the curve for the new mode. NoiseAmplification
                // recomputes its window from the stored noise value and centre, and
                // WavelengthRange reuses the stored limit indices. Setting the current mode again
                // does nothing, and a value outside the enum is stored but rebuilds nothing.
                if (m_AmplCorrSetupMode != value)
                {
                    m_AmplCorrSetupMode = value;
                    if (value == AMPL_CORR_SETUP_MODE.NoiseAmplification)
                    {
                        CalculateMinMaxWL(m_NoiseAmplificationValue, m_CenterWavelength, out nMinWlIndex, out nMaxWlIndex);
                        CalculateCurrentAmplCorrData(nMinWlIndex, nMaxWlIndex, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);
                    }
                    else if (value == AMPL_CORR_SETUP_MODE.WavelengthRange)
                    {
                        CalculateCurrentAmplCorrData(m_MinWavelengthLimitAmplCorrIndex, m_MaxWavelengthLimitAmplCorrIndex, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);
                        CalculateNoiseAmplificationValueWlRange();
                    }
                }
            }
        }

        public string GetCurrentAmplCorrSetupModeName()
        {
            switch (m_AmplCorrSetupMode)
            {
                case AMPL_CORR_SETUP_MODE.NoiseAmplification: return "NoiseAmplification";
                case AMPL_CORR_SETUP_MODE.WavelengthRange: return "WavelengthRange";
                default: return "Unknown";
            }
        }

        public string GetAmplCorrSetupModeName(uint value)
        {
            switch ((AMPL_CORR_SETUP_MODE)value)
            {
                case AMPL_CORR_SETUP_MODE.NoiseAmplification: return "NoiseAmplification";
                case AMPL_CORR_SETUP_MODE.WavelengthRange: return "WavelengthRange";
                default: return "Unknown";
            }
        }


        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool TryParseAmplCorrSetupMode(string amplCorrSetupModeName, ref uint value)
        {
            // Tries each mode number in turn and compares ordinally and case-sensitively.
            // WavelengthRange sets value to 1 and returns true, while wavelengthrange or null
            // returns false and leaves value unchanged.
            uint mode = 0;
            do
            {
                string modeName;
                switch (mode)
                {
                    case 0: modeName = "NoiseAmplification";
                            break;
                    case 1: modeName = "WavelengthRange";
                            break;
                    default: modeName = "Unknown";
                            break;
                }
                if (modeName.Equals(amplCorrSetupModeName))
                {
                    value = mode;
                    return true;
                }
                ++mode;
            } while (mode < NumberOfAmplCorrSetupMode);
            return false;
        }

        public double GetAmplitudeCorrectionForIndex(uint index)
        {
            // With correction on, index must be below the pixel count or the array read throws
            // IndexOutOfRangeException. With correction off, any index gives 1.
            return m_GetAmplitudeCorrectionDelegate(index);
        }

        /// <summary>
        /// Setting a limit maps it to the first pixel at or above it; in the wavelength-range mode
        /// the curve is rebuilt from the stored min and max indices. Each mode keeps its own window,
        /// so a limit (or the noise amplification and centre) set in the other mode leaves the
        /// current curve alone.
        /// </summary>
        public double MinWavelengthLimitAmplCorr
        {
            get
            {
                return (m_MinWavelengthLimitAmplCorr);
            }
            set
            {
                if (m_MinWavelengthLimitAmplCorr != value)
                {
                    m_MinWavelengthLimitAmplCorr = value;
                    uint index = FindIndexForWaveLength(value);
                    m_MinWavelengthLimitAmplCorrIndex = index;
                    if (m_AmplCorrSetupMode == AMPL_CORR_SETUP_MODE.WavelengthRange)
                        CalculateCurrentAmplCorrData(index, m_MaxWavelengthLimitAmplCorrIndex, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);
                    // Refreshed in either mode, so GetNoiseAmplificationValueWlRange always
                    // reflects the current limit indices.
                    CalculateNoiseAmplificationValueWlRange();
                }
                return;
            }
        }

        public double MaxWavelengthLimitAmplCorr
        {
            get
            {
                return (m_MaxWavelengthLimitAmplCorr);
            }
            set
            {
                if (m_MaxWavelengthLimitAmplCorr != value)
                {
                    m_MaxWavelengthLimitAmplCorr = value;
                    uint index = FindIndexForWaveLength(value);
                    m_MaxWavelengthLimitAmplCorrIndex = index;
                    if (m_AmplCorrSetupMode == AMPL_CORR_SETUP_MODE.WavelengthRange)
                        CalculateCurrentAmplCorrData(m_MinWavelengthLimitAmplCorrIndex, index, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);
                    CalculateNoiseAmplificationValueWlRange();
                }
                return;
            }
        }

        public double GetNoiseAmplificationValueWlRange()
        {
            return m_NoiseAmplificationValueWlRange;
        }

        // NoiseAmplification
        public double NoiseAmplificationValue // db (10 ld (alpha PC/ alpha user)),   where  alpha N/ alpha user = 2^ -db/10
        {
            get
            {
                return m_NoiseAmplificationValue;
            }
            set
            {
                uint nMinWlIndex;
                uint nMaxWlIndex;
                if (m_NoiseAmplificationValue != value)
                {
                    m_NoiseAmplificationValue = value;
                    // CalculateMinMaxWL runs before the mode check, so the resulting min and max
                    // wavelengths are refreshed in either mode.
                    CalculateMinMaxWL(value, m_CenterWavelength, out nMinWlIndex, out nMaxWlIndex);
                    if (m_AmplCorrSetupMode == AMPL_CORR_SETUP_MODE.NoiseAmplification)
                        CalculateCurrentAmplCorrData(nMinWlIndex, nMaxWlIndex, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);
                }
            }
        }

        /// <summary>
        /// Fixed bounds offered to callers. The NoiseAmplificationValue setter does not clamp to
        /// them.
        /// </summary>
        public double GetMinNoiseAmplificationValue()
        {
            return 0.1;
        }

        public double GetMaxNoiseAmplificationValue()
        {
            return 30.0;
        }

        public double CenterWavelength
        {
            get
            {
                return m_CenterWavelength;
            }
            set
            {
                uint nMinWlIndex;
                uint nMaxWlIndex;
                if (m_CenterWavelength != value)
                {
                    m_CenterWavelength = value;
                    CalculateMinMaxWL(m_NoiseAmplificationValue, value, out nMinWlIndex, out nMaxWlIndex);
                    if (m_AmplCorrSetupMode == AMPL_CORR_SETUP_MODE.NoiseAmplification)
                        CalculateCurrentAmplCorrData(nMinWlIndex, nMaxWlIndex, m_pCurrentAmplitudeCorrectionData, m_pUserAmplitudeCorrectionData);

                }
            }
        }

        public double getResultingMinWavelength()
        {
            return m_ResultingMinWavelength;
        }

        public double getResultingMaxWavelength()
        {
            return m_ResultingMaxWavelength;
        }

        // Accessor:
        public void SetWavelengthData(double[] pWavelengthData)
        {
            if (null == pWavelengthData)
            {
                throw new ArgumentNullException("CCSSpectrumCalculator::SetWavelengthData called with a null pointer pWavelengthData. ");
            }
            // Only the reference is replaced. The stored limit indices, the window and the working
            // curve keep the values computed from the old wavelengths until a limit, the centre or
            // the noise value is next set.
            m_pWavelengthData = pWavelengthData;
        }
        
        // Helpers
        private double GetAmplitudeCorrectionOff(uint index)
        {
            return 1;
        }

        private double GetAmplitudeCorrectionOn(uint index)
        {
            return m_pCurrentAmplitudeCorrectionData[index];
        }

        private uint FindIndexForWaveLength(double searchWavelength)
        {
            // Both sides are rounded to three decimals before the at-or-above test. With pixel
            // wavelengths 500.0004 and 500.0012, a search for 500.001 returns index 1, because
            // they round to 500.000 and 500.001. The loop reads the wavelength array up to the
            // user curve's length, so that array must be at least as long.
            double roundedSearchWavelength = Math.Round(searchWavelength, 3);
            for (int index = 0; index < m_pUserAmplitudeCorrectionData.Length; ++index)
            {
                if (Math.Round(m_pWavelengthData[index],3) >= roundedSearchWavelength)
                {
                    return (uint)index;
                }
            }
            // If no pixel reaches the wavelength, the last pixel index is returned.
            return m_CCS_SERIES_NUM_PIXELS - 1;
        }

        // NoiseAmplification (WavelengthRange Mode)
        // db (10 ld (alpha PC/ alpha user)),   where  alpha N/ alpha user = 2^ -db/10
        private void CalculateNoiseAmplificationValueWlRange()
        {
            double maxValue;
            double minValue;
            FindMinMaxFromArrayRange(m_pUserAmplitudeCorrectionData, m_MinWavelengthLimitAmplCorrIndex, m_MaxWavelengthLimitAmplCorrIndex, out minValue, out maxValue);
            // Values under 1e-6 become 1e-7, so the ratio never divides by zero and the log stays
            // finite. Example: a window minimum of 0.5 and maximum of 5 give 10 · log10(10) = 10;
            // two tiny values give 0.
            if (minValue < 1E-06)
                minValue = 1E-07;
            if (maxValue < 1E-06)
                maxValue = 1E-07;
            m_NoiseAmplificationValueWlRange = Math.Log10(maxValue / minValue) * 10;
        }

        private void CalculateMinMaxWL(double noiseAmpl, double centerWL, out uint nMinWlIndex, out uint nMaxWlIndex)
        {
            // The window grows from the pixel at the centre wavelength. alpha is
            // 10^(noiseAmpl/10): 1.0 gives about 1.259 and 10 gives 10.
            int peakPcIndex = (int) FindIndexForWaveLength(centerWL);
            double alpha = Math.Pow(10, noiseAmpl * 0.1);

            int isLeftRight = 1;
            int isRightLeft = 1;
            int stop2 = 0;
            int stop1 = 0;
            double[] ptemp = m_pUserAmplitudeCorrectionData;

            // tempMax and tempMin both start at the centre value and are shared by the two sides,
            // so an update on one side also changes the other side's stop test.
            double tempWithSign = ptemp[peakPcIndex];
            double tempMax = tempWithSign;
            double tempMin = tempWithSign;

            int n = (int)m_CCS_SERIES_NUM_PIXELS;

            int index2 = peakPcIndex;
            int index1 = peakPcIndex;
            // Each pass looks one pixel further out on every side that is still open. A side
            // closes at its current pixel when it reaches the array edge, when its neighbour is
            // below about 0.001, or when it has updated tempMax or tempMin and tempMin / tempMax
            // then exceeds alpha. The neighbour is compared with tempMax first, then with tempMin,
            // but the value stored is the current pixel's. The loop ends once both sides are
            // closed, at the latest at the edges.
            do
            {
                if (isRightLeft != 0 && index1 - 1 < 0)
                {
                    isRightLeft = 0;
                    stop1 = 0;
                }

                if (isLeftRight != 0 && index2 + 1 >= n)
                {
                    isLeftRight = 0;
                    stop2 = n - 1;
                }

                if (isRightLeft != 0)
                {
                    double temp1 = ptemp[index1 - 1];
                    if (temp1 < 0.001000001)
                    {
                        isRightLeft = 0;
                        stop1 = index1;
                    }
                    else if (temp1 < tempMax)
                    {
                        tempMax = ptemp[index1];
                        if (tempMin / tempMax > alpha)
                        {
                            isRightLeft = 0;
                            stop1 = index1;
                        }
                    }
                    else if (temp1 > tempMin)
                    {
                        tempMin = ptemp[index1];
                        if (tempMin / tempMax > alpha)
                        {
                            isRightLeft = 0;
                            stop1 = index1;
                        }
                    }
                }

                if (isLeftRight != 0)
                {
                    double temp2 = ptemp[index2 + 1];
                    if (temp2 < 0.001000001)
                    {
                        isLeftRight = 0;
                        stop2 = index2;
                    }
                    else if (temp2 < tempMax)
                    {
                        tempMax = ptemp[index2];
                        if (tempMin / tempMax > alpha)
                        {
                            isLeftRight = 0;
                            stop2 = index2;
                        }
                    }
                    else if (temp2 > tempMin)
                    {
                        tempMin = ptemp[index2];
                        if (tempMin / tempMax > alpha)
                        {
                            isLeftRight = 0;
                            stop2 = index2;
                        }
                    }
                }
                // Both indices keep moving even after a side closes. Each side's array reads are
                // guarded by its own flag, so a closed side reads nothing.
                --index1;
                ++index2;
                
            } while (isRightLeft != 0 || isLeftRight != 0);

            // range checks for indices
            if (stop1 < 0)
                stop1 = 0;
            // The clamps keep both stops within 0 to n-1 before they index the wavelength array.
            // stop1 starts at or below the centre pixel and stop2 at or above it, so the minimum
            // index does not exceed the maximum index.
            if (stop1 >= n)
                stop1 = n - 1;
            if (stop2 < 0)
                stop2 = 0;
            if (stop2 >= n)
                stop2 = n - 1;
            nMinWlIndex = (uint) stop1;
            m_ResultingMinWavelength = m_pWavelengthData[stop1];
            nMaxWlIndex = (uint) stop2;
            m_ResultingMaxWavelength = m_pWavelengthData[stop2];
        }

        private void CalculateCurrentAmplCorrData(uint nMinWlIndex, uint nMaxWlIndex, double[] currentAmplCorrData, double[] userAmplCorrData)
        {
            uint i1;
            // Pixels outside the inclusive window are zeroed, so they read 0 while correction is
            // on.
            for (uint index = 0; index < nMinWlIndex; ++index)
            {
                currentAmplCorrData[index] = 0;
            }
            uint counter2 = nMaxWlIndex + 1;
            for (uint counter3 = counter2; counter3 < m_CCS_SERIES_NUM_PIXELS; ++counter3)
            {
                currentAmplCorrData[counter3] = 0;
            }
            double tempMin;
            double tempMax;
            // Inside the window, each user value is divided by the window minimum, which makes the
            // smallest entry 1. Example: window values 2, 4 and 8 become 1, 2 and 4.
            FindMinMaxFromArrayRange(userAmplCorrData, nMinWlIndex, nMaxWlIndex, out tempMin, out tempMax);
            for (i1 = nMinWlIndex; i1 <= nMaxWlIndex; ++i1)
            {
                currentAmplCorrData[i1] = userAmplCorrData[i1] / tempMin;
            }
        }

        private void FindMinMaxFromArrayRange(double[] inputArray, uint nStart, uint nStop, out double dMinValue, out double dMaxValue)
        {
            // Both ends are inclusive. If nStop is below nStart, the loop does not run and both
            // outputs are inputArray[nStart], which is what the constructor's min setter meets
            // while the max index is still 0.
            dMinValue = inputArray[nStart];
            dMaxValue = inputArray[nStart];
            for (uint it = nStart + 1; it <= nStop; ++it)
            {
                double tempValue = inputArray[it];
                if (tempValue < dMinValue)
                {
                    dMinValue = tempValue;
                }
                tempValue = inputArray[it];
                if (tempValue > dMaxValue)
                {
                    dMaxValue = tempValue;
                }
            }
        }
    } // class CCSSpectrumCalculator
} // namespace Plugin_CCS
