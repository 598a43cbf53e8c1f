/*
 * An array-backed trace whose constructors stamp the emission type. It keeps a second,
 * unit-converted copy of the data for display alongside the stored spectrum. The copy starts null,
 * and reads of values, X arrays, units and X range prefer it, falling back to the stored spectrum
 * when it is absent. Each unit conversion rebuilds the copy from a fresh clone of the stored data
 * and reapplies the other axis's current unit, so conversions never compound.
 * UpdateDisplaySpectrum reruns both conversions after the stored data changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;


namespace FTSCommon
{
    public class TraceData_Spectrum : TraceData_ArrayData
                             {
        /// <summary>
        /// Null means the stored spectrum is displayed as it is; otherwise this holds a converted
        /// clone owned by this object.
        /// </summary>
        private ISpectrum m_displayedSpectrum;
       
        /// <summary>
        /// If SetupSpectrum throws, the flag stays false and the finally block releases the partly
        /// built base before the exception propagates.
        /// </summary>
        public TraceData_Spectrum(uint length,
                                          [MarshalAs(UnmanagedType.U1)]bool addX ) 
        {
            bool exceptionSafetyComplete = false;
            try
            {
                
                SetupSpectrum(length, addX);
                m_displayedSpectrum = null;
                exceptionSafetyComplete = true;
            }
            finally
            {
                if (exceptionSafetyComplete == false)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Uses DEFAULT_SPECTRUM_LENGTH points with an X array and no phase array; cleanup on
        /// failure matches the sized constructor.
        /// </summary>
        public TraceData_Spectrum()
        {
            bool exceptionSafetyComplete = false;
            try
            {
                SetupSpectrum(DEFAULT_SPECTRUM_LENGTH, true);
                m_displayedSpectrum = null;
                exceptionSafetyComplete = true;            }
            finally
            {
                if (exceptionSafetyComplete == false)
                {
                    base.Dispose(true);
                }
            }
        }
        
        /// <summary>
        /// Both branches clear the display copy and the stored reference first, and the finally
        /// blocks make sure base.Dispose still runs if clearing throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    myDelete();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    myDeleteInternals();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        private void myDelete()
        {
            myDeleteInternals();
        }
        private void myDeleteInternals()
        {
            DeleteSpectrum();
            m_displayedSpectrum = null;
        }

        /// <summary>
        /// base.Clone builds the wrapper and stored copy through the factory; the display copy is
        /// cloned separately here.
        /// </summary>
        public override TraceData Clone()
        {
            TraceData_Spectrum clonedObject = base.Clone() as TraceData_Spectrum;
            ISpectrum localDisplayedSpectrumClone = m_displayedSpectrum;
            if (null != localDisplayedSpectrumClone)
            {
                clonedObject.m_displayedSpectrum = localDisplayedSpectrumClone.Clone();
            }
            return clonedObject;
        }

        /// <summary>
        /// Clears the display copy first and then the stored spectrum; the display copy is kept in
        /// place, not rebuilt.
        /// </summary>
        public override void Clear()
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null != spectrum)
            {
                spectrum.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// With no data there is nothing to convert, so only the stored spectrum's unit code
        /// changes and no display copy is made.
        /// </summary>
        public override void ConvertXAxisDataTo(Unit newUnit)
        {
            if (this.IsEmpty())
            {
                this.ReInterpretXAxisUnit(newUnit);
            }
            else
            {
                ISpectrum currentSpectrum = m_displayedSpectrum;
                if (null == currentSpectrum)
                {
                    ISpectrum newSpectrum = this.GetSpectrum().Clone();
                    m_displayedSpectrum = newSpectrum;
                    newUnit.ConvertSpectrumTo(newSpectrum);
                }
                else
                {
                    // Example: stored data in X0 and A, display in nm and B. Converting X to µm
                    // clones the stored data (X0, A), converts it to (µm, A), then reapplies B,
                    // giving (µm, B).
                    Unit originalDisplayYAxisUnit = Unit.Create((int)currentSpectrum.yAxisUnit);

                    ISpectrum newDisplaySpectrum = this.GetSpectrum().Clone();
                    m_displayedSpectrum = newDisplaySpectrum;

                    newUnit.ConvertSpectrumTo(newDisplaySpectrum);
                    originalDisplayYAxisUnit.ConvertSpectrumTo(m_displayedSpectrum);
                }

            }
        }
        public override void ConvertYAxisDataTo(Unit newUnit)
        {
            if (this.IsEmpty())
            {
                this.ReInterpretYAxisUnit(newUnit);
            }
            else
            {
                ISpectrum currentSpectrum = m_displayedSpectrum;
                if (null == currentSpectrum)
                {
                    ISpectrum newSpectrum = this.GetSpectrum().Clone();
                    m_displayedSpectrum = newSpectrum;
                    newUnit.ConvertSpectrumTo(newSpectrum);
                }
                else
                {
                    // Mirrors the X case, but the previous X unit is applied first and the new Y
                    // unit second, so in both methods the X conversion precedes the Y conversion
                    // on the fresh clone.
                    Unit originalDisplayXAxisUnit = Unit.Create((int)currentSpectrum.xAxisUnit);

                    ISpectrum newDisplaySpectrum = this.GetSpectrum().Clone();
                    m_displayedSpectrum = newDisplaySpectrum;

                    originalDisplayXAxisUnit.ConvertSpectrumTo(newDisplaySpectrum);
                    newUnit.ConvertSpectrumTo(m_displayedSpectrum);
                }

            }
        }
        /// <summary>
        /// Rebuilds the display copy from the current stored data in the display's own units; with
        /// no display copy nothing happens.
        /// </summary>
        public void UpdateDisplaySpectrum()
        {
            ISpectrum currentDisplaySpectrum = m_displayedSpectrum;
            if (null != currentDisplaySpectrum)
            {
                UInt32 cachedXUnit = currentDisplaySpectrum.xAxisUnit;
                UInt32 cachedYUnit = m_displayedSpectrum.yAxisUnit;
                // Nulling the copy first makes ConvertXAxisDataTo take its no-copy path, which
                // clones the stored data and converts X only. ConvertYAxisDataTo then finds the
                // new copy, reapplies that X unit and converts Y.
                m_displayedSpectrum = null;

                this.ConvertXAxisDataTo(Unit.Create((int)cachedXUnit));
                this.ConvertYAxisDataTo(Unit.Create((int)cachedYUnit));
            }
        }
        /// <summary>
        /// Data pointers come from the display copy when it exists; GetPhaseArray is not
        /// overridden, so phase always comes from the stored spectrum.
        /// </summary>
        public override unsafe float* GetSpectralData()
        {
            ISpectrum spec = m_displayedSpectrum;
            if (null != spec)
            {
                return spec.GetSpectralData();
            }
            return base.GetSpectralData();
        }
        public override unsafe float* GetXArray()
        {
            ISpectrum spec = m_displayedSpectrum;
            if (null != spec)
            {
                return spec.GetXArray();
            }
            return base.GetXArray();
        }

        public override Unit GetXAxisUnit()            
        {
            ISpectrum spectrum=m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetXAxisUnit();
            }
            else
            {                
                return Unit.Create((int)spectrum.xAxisUnit);
            }
        }

        public override Unit GetYAxisUnit()
            {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetYAxisUnit();
            }
            else
            {                
                return Unit.Create((int)spectrum.yAxisUnit);
            }
        }
        /// <summary>
        /// Writes the name to the display copy as well, so GetDisplayedSpectrum carries the same
        /// name as the stored spectrum.
        /// </summary>
        public override void SetName(string A_0)
        {
            if (null == A_0)
            {
				throw new System.ArgumentNullException("A null name passed to TraceData_Spectrum::SetName. ");
            }
            ISpectrum spectrum = m_displayedSpectrum;
            if (null != spectrum)
            {
                spectrum.Name = A_0;
                
            }
            base.SetName(A_0);
        }
        public override void SetComment(string A_0)
        {
            if (null == A_0)
            {
                throw new System.ArgumentNullException("A null comment passed to TraceData_Spectrum::SetComment. ");
            }
            ISpectrum spectrum = m_displayedSpectrum;
            if (null != spectrum)
            {
                spectrum.Comment = A_0;
            }
            base.SetComment(A_0);
        }
        public override double GetValueAtX(double X)
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetValueAtX(X);
            }
            else
            {
                return spectrum.GetValueAtX(X);
            }
        }
        /// <summary>
        /// On the display path the converted value comes back as it is; Offset and ScaleFactor are
        /// applied only on the fallback through the base.
        /// </summary>
        public override double GetValueAtIndex(double X)
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetValueAtIndex(X);
            }
            else
            {
                return spectrum.GetValueAtIndex(X);
            }
        }
        public override double GetIndexAtX(double Index)
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetIndexAtX(Index);
            }
            else
            {
                return spectrum.GetIndexAtX(Index);
            }
        }
        public override double XMin()
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.XMin();
            }
            else
            {
                return spectrum.XMin;
            }
        }
        public override double XMax()
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.XMax();
            }
            else
            {
                return spectrum.XMax;
            }
        }


        public override ISpectrum GetDisplayedSpectrum()
        {
            ISpectrum spectrum = m_displayedSpectrum;
            if (null == spectrum)
            {
                return base.GetDisplayedSpectrum();
            }
            else
            {
                return spectrum;
            }
        }
        
        /// <summary>
        /// Converts XMin and XMax from the current X unit to nanometres in air using a default
        /// AtmosphericEnvironment. It orders them so that units running opposite to wavelength
        /// still give min below max. It returns true only when the range reaches below 379 and
        /// above 699: 350 to 750 nm gives true, 400 to 800 nm gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsVisibleSpectrum()
        {
            // Empty traces return false before any conversion is attempted.
            if (this.IsEmpty())
            {
                return false;
            }

            AtmosphericEnvironment env = new AtmosphericEnvironment();
            double minWav, maxWav;
            minWav = new Unit_X_nm_air().ConvertValueTo(XMin(), GetXAxisUnit(), env);
            maxWav = new Unit_X_nm_air().ConvertValueTo(XMax(), GetXAxisUnit(), env);
            MinMax.Order(ref minWav, ref maxWav);
            if ((minWav < 379) && (maxWav > 699))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsSpectrum()
        {
            return true;
        }
        /// <summary>
        /// Reads the resolution from the stored spectrum, not the display copy; empty traces give
        /// 0.0.
        /// </summary>
        public double GetResolution()
        {
            if (this.IsEmpty())
            {
                return 0.0;
            }
            return GetSpectrum().Resolution;
        }

        /// <summary>
        /// SetupSpectrum stamps this type onto the spectra that this class's constructors allocate.
        /// </summary>
        protected override SpectrumType GetSpectrumType()
        {
            return SpectrumType.TYPE_EMISSION;
        }
    } // TraceData_Spectrum
} // namespace FTSCommon
