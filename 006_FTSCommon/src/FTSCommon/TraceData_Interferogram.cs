/*
 * Represents an interferogram trace. Its x axis is fixed in cm and its stored y data is in counts,
 * and the y unit it reports is tracked separately in displayedYAxisUnit. Changing the y unit
 * between counts and percent only swaps that displayed unit and sets the inherited ScaleFactor and
 * Offset. Both constructors allocate the spectrum and dispose the base if setup throws, and
 * Dispose deletes the spectrum before the base cleanup runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
    public class TraceData_Interferogram : TraceData_ArrayData
    {
        /// <summary>
        /// The unit GetYAxisUnit reports. It can differ from the unit of the stored data, which
        /// stays in counts.
        /// </summary>
        protected Unit displayedYAxisUnit;
        #region Constructor/Destructor

        public TraceData_Interferogram(uint length, [MarshalAs(UnmanagedType.U1)] bool addX)
        {
            // The flag is set only after every setup step succeeds, so the finally block frees a
            // partly built spectrum when an exception is thrown.
            bool strongExceptionGuarantee = false;
            try
            {
                SetupSpectrum(length, addX);
                ReInterpretXAxisUnit(new Unit_X_cm());
                ReInterpretYAxisUnit(new Unit_Y_Counts());

                // Set the Y unit displayed to counts, while the actual Y axis unit used should be normalized
                // to display percentage
                displayedYAxisUnit = new Unit_Y_Counts();
                strongExceptionGuarantee = true;
            }
            finally
            {
                if (!strongExceptionGuarantee)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Same setup as the other constructor, with a default length of 100 samples and no x
        /// array.
        /// </summary>
        public TraceData_Interferogram()
        {
            bool strongExceptionGuarantee = false;
            try
            {
                SetupSpectrum(100, false);
                ReInterpretXAxisUnit(new Unit_X_cm());
                ReInterpretYAxisUnit(new Unit_Y_Counts());

                // Set the Y unit displayed to counts, while the actual Y axis unit used should be normalized
                // to display percentage
                displayedYAxisUnit = new Unit_Y_Counts();
                strongExceptionGuarantee = true;
            }
            finally
            {
                if (!strongExceptionGuarantee)
                {
                    base.Dispose(true);
                }
            }
        }

		#region IDisposable Members

        /// <summary>
        /// The disposing path and the finalizing path both end in DeleteSpectrum.
        /// </summary>
        private void _Dispose()
		{
			_Finalize();
		}
				
		private void _Finalize()
		{
			DeleteSpectrum();
		}
		
		#endregion
		#endregion

        #region TraceData_ArrayData derived members
        override public System.String TypeDescription { get { return "Interferogram"; } }

        [return: MarshalAs(UnmanagedType.U1)]
        override public bool IsInterferogram()
        {
            return true;
        }

        /// <summary>
        /// Returns the displayed unit, not the unit of the stored data.
        /// </summary>
        override public Unit GetYAxisUnit()
        {
            return displayedYAxisUnit;
        }
        #endregion

        #region TraceData derived members
        /// <summary>
        /// The x axis of an interferogram cannot be converted; this always throws.
        /// </summary>
        override public void ConvertXAxisDataTo(Unit newUnit)
        {
            throw new ConversionException("Cannot change x-axis unit of an interferogram");
        }

        override public void ConvertYAxisDataTo(Unit newUnit)
        {
            // Counts is the stored form, so no scaling or offset is needed.
            if (newUnit.ToInt() == (int)eYInternal.Y_counts)
            {
                displayedYAxisUnit = new Unit_Y_Counts();
                ScaleFactor = 1;
                Offset = 0;
            }
            else if (newUnit.ToInt() == (int)eYInternal.Y_percent)
            {
                displayedYAxisUnit = new Unit_Y_Percent();
                // Scaling to percent needs a non-zero apodization compensation and a known ADC bit
                // count; otherwise the scale stays at 1 and the offset at 0.
                if (Math.Abs(GetApodizationPowerCompensation()) > float.Epsilon && GetADCBitNum() != 0)
                {
                    if (IsEnvelope())
                    {
                        // whole is the ADC full scale. With 16 bits and a compensation of 2: whole
                        // = 65536 and ScaleFactor = 200 / (2 * 65536) ≈ 0.001526.
                        double whole = (double)(1 << (int)this.GetADCBitNum());
                        ScaleFactor = (double)(200.0 / (GetApodizationPowerCompensation() * whole));
                        Offset = 0;
                    }
                    else // Is interferogram. Compensate for offset.
                    {
                        double whole = (double)(1 << (int)this.GetADCBitNum());
                        ScaleFactor = (double)(200.0 / (GetApodizationPowerCompensation() * whole));
                        // For an interferogram rather than an envelope, the interferogram offset
                        // is also applied.
                        Offset = this.GetInterferogramOffset();
                    }
                }
                else
                {
                    ScaleFactor = 1;
                    Offset = 0;
                }
            }
            else
            {
                // Units other than counts and percent are refused.
                throw new ConversionException("Cannot change y-axis unit of an interferogram");
            }
        }
        #endregion

        #region TraceData derived protected members
        protected override SpectrumType GetSpectrumType()
        {
            return SpectrumType.TYPE_INTERFEROGRAM;
        }
        #endregion
        
        #region IDisposable Members

		/// <summary>
		/// disposing selects whether base.Dispose receives true or false.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		override protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					_Dispose();
				}
				finally
				{
					// Inside finally, so the base cleanup runs even if deleting the spectrum
					// throws.
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					_Finalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
        #endregion
    }
}
