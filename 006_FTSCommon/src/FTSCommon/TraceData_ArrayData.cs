/*
 * Keeps a trace's data in one ISpectrum object and forwards the TraceData operations to it. It
 * adds an offset and scale factor, raw native pointers and saving through the native writer.
 * Subclass constructors fill it through SetupSpectrum, while Create picks the subclass from the
 * spectrum type through TraceDataFactory and stores a clone. Getters such as XMin, GetLength and
 * the unit getters handle a missing spectrum by returning 0.0, 0 or Unit_Unknown. The name,
 * comment, Clear, Resize and pointer methods dereference it directly. Dispose, Free and
 * DeleteSpectrum each leave the stored reference null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;

namespace FTSCommon
{
    public abstract class TraceData_ArrayData : TraceData, IDisposable
    {
        /// <summary>
        /// Length used when no size is given, as in the TraceData_Spectrum default constructor.
        /// </summary>
        protected const uint DEFAULT_SPECTRUM_LENGTH = 100;
        private ISpectrum m_storedSpectrum;
        /// <summary>
        /// Offset and scale start at the identity transform (0.0 and 1.0) and are applied only in
        /// GetValueAtIndex.
        /// </summary>
        private double m_offset;
        private double m_scaleFactor;
        private FileIOProgressCallback AsyncFileWriteCallback;

        public TraceData_ArrayData()
        {
            m_offset = 0.0;
            m_scaleFactor = 1.0;
        }
        /// <summary>
        /// Both branches release the stored spectrum in the same way, so an explicit Dispose and a
        /// subclass call with false end in the same state.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                DisposeSpectrum();
            }
            else
            {
                DisposeSpectrum();
            }
        }
        /// <summary>
        /// Calls Dispose only when the stored object implements IDisposable, then clears the field,
        /// so a second call finds null and does nothing.
        /// </summary>
        private void DisposeSpectrum()
        {
            if (null != m_storedSpectrum)
            {
                IDisposable spec = m_storedSpectrum as IDisposable;
                if (null != spec)
                {
                    spec.Dispose();
                }
                m_storedSpectrum = null;
            }
        }
        private void myDeleteSpectrum()
        {
            DisposeSpectrum();
        }
        /// <summary>
        /// Equality is reference identity of the stored spectra (== on an interface type), so two
        /// wrappers holding equal but separate copies compare unequal; a null other throws.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Equals(TraceData_ArrayData other)
        {
            return (m_storedSpectrum == other.m_storedSpectrum);
        }

        /// <summary>
        /// Create chooses the subclass and clones the spectrum but does not carry the per-wrapper
        /// offset, scale factor or file name, so those are copied here afterwards.
        /// </summary>
        public override TraceData Clone()
        {
            TraceData_ArrayData clonedObject = TraceData_ArrayData.Create(m_storedSpectrum);
            clonedObject.m_offset = this.m_offset;
            clonedObject.m_scaleFactor = this.m_scaleFactor;
            clonedObject.SetFileName(this.GetFileName());
            return clonedObject;
        }
        public static TraceData_ArrayData Create(ISpectrum A_0)
        {
            // A null spectrum is rejected before any factory instance is built.
            if (null == A_0)
            {
                throw new System.ArgumentNullException("TraceData_ArrayData::Create called with a nullptr spectrum.");
            }

            TraceData_ArrayData cloneData;
            // Only an FTSpectrum carries a type the factory can use; any other ISpectrum
            // implementation yields an emission-type wrapper.
            FTSpectrum spec = A_0 as FTSpectrum;
            if (null != spec)
            {
                cloneData = TraceDataFactory.CreateInstance(spec.Type);
            }
            else
            {
                cloneData = TraceDataFactory.CreateInstance(SpectrumType.TYPE_EMISSION);
            }
            // Whatever spectrum the factory-built instance's constructor allocated is overwritten
            // here by the clone of the argument.
            cloneData.m_storedSpectrum = A_0.Clone();
            return cloneData;
        }
        /// <summary>
        /// Creates an FTSpectrum on first use and otherwise reuses the existing object. It then
        /// allocates length points with optional X and phase arrays and stamps the value of
        /// GetSpectrumType. Subclass constructors call it, and the virtual GetSpectrumType already
        /// dispatches to their override at that point.
        /// </summary>
        public void SetupSpectrum(uint length,[MarshalAs(UnmanagedType.U1)] bool addX,[MarshalAs(UnmanagedType.U1)] bool addPhi)
        {            
            if (m_storedSpectrum == null)
            {
                m_storedSpectrum = new FTSpectrum();
            }
            m_storedSpectrum.Allocate(length, addX, addPhi);
            m_storedSpectrum.Type = GetSpectrumType();
            

        }
        public void SetupSpectrum(uint length,[MarshalAs(UnmanagedType.U1)] bool addX)
        {
            SetupSpectrum(length, addX, false);
        }
             
        /// <summary>
        /// A null newData throws NullReferenceException at Clone, before the stored spectrum is
        /// replaced.
        /// </summary>
        public virtual void SetData(ISpectrum newData)
        {
            m_storedSpectrum = newData.Clone();
        }

        public override void Clear()
        {
            m_storedSpectrum.Clear();
        }

        /// <summary>
        /// Drops the reference without calling Dispose; afterwards IsEmpty is true and the getters
        /// that check for null return their defaults.
        /// </summary>
        public override void Free()
        {         
            m_storedSpectrum = null;
                    
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsEmpty()
        {
            ISpectrum spectrum = m_storedSpectrum;
            // A missing spectrum and a zero-length spectrum both count as empty.
            return (null == spectrum || 0 == spectrum.Length);
        }

        public override string GetName()
        {
            return m_storedSpectrum.Name;
        }
        public override string GetComment()
        {
            return m_storedSpectrum.Comment;
        }
        public override void SetName(string A_0)
        {
            if (null == A_0)
            {
                throw new System.ArgumentNullException("A null name passed to TraceData_ArrayData::SetName. ");
            }
            m_storedSpectrum.Name = A_0;
        }
        public override void SetComment(string A_0)
        {
            if (null == A_0)
            {
                throw new System.ArgumentNullException("A null comment passed to TraceData_ArrayData::SetComment. ");
            }
            m_storedSpectrum.Comment = A_0;
        }
        /// <summary>
        /// Returns 0.0 when no spectrum is stored; the value comes back raw, without the offset or
        /// scale factor.
        /// </summary>
        public override double GetValueAtX(double X)
        {
            ISpectrum spectrum = m_storedSpectrum;
            if (null == spectrum)
            {
                return 0.0;
            }
            else
            {
                return spectrum.GetValueAtX(X);
            }
        }
        public override double GetValueAtIndex(double X)
        {
            // Subtracts the offset before scaling: raw 10 with Offset 2 and ScaleFactor 0.5 gives
            // (10 - 2) * 0.5 = 4.
            return (m_storedSpectrum.GetValueAtIndex(X) - m_offset) * m_scaleFactor;
        }
        public override double GetIndexAtX(double Index)
        {
            return m_storedSpectrum.GetIndexAtX(Index);
        }
        public override double XMin()
        {
            ISpectrum spectrum = m_storedSpectrum;
            if (null == spectrum)
            {
                return 0.0;
            }
            else
            {
                return spectrum.XMin;
            }
        }
        public override double XMax()
        {
            ISpectrum spectrum = m_storedSpectrum;
            if (null == spectrum)
            {
                return 0.0;
            }
            else
            {
                return spectrum.XMax;
            }
        }
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Maps FTSpectrum types to display labels; unlisted types such as
        /// TYPE_INTERFEROGRAM_ENVELOPE, and storage that is not an FTSpectrum, read as "Spectrum".
        /// </summary>
        public override string TypeDescription
        {
            get
            {
                FTSpectrum spectrum = m_storedSpectrum as FTSpectrum;
                if (null != spectrum)
                {
                    switch (spectrum.Type)
                    {
                        case SpectrumType.TYPE_INTERFEROGRAM:
                            {
                                return "Interferogram";
                            }
                        case SpectrumType.TYPE_EMISSION:
                            {
                                return "Spectrum";
                            }
                        case SpectrumType.TYPE_TRANSMITTANCE:
                            {
                                return "Transmittance Spectrum";
                            }
                        case SpectrumType.TYPE_ABSORBANCE:
                            {
                                return "Absorbance Spectrum";
                            }
                        case SpectrumType.TYPE_KUBELKA_MUNK:
                            {
                                return "Kubelka-Munk";
                            }
                        case SpectrumType.TYPE_REFLECTANCE:
                            {
                                return "Reflectance Spectrum";
                            }
                        case SpectrumType.TYPE_LOG_1_R:
                            { 
                                return "Log(1/R)";
                            }
                        default:
                            {                                
                                return "Spectrum";
                            }
                    }
                }

                return "Spectrum";
            }
        }

        /// <summary>
        /// Follows whatever type Create or SetupSpectrum stamped on the stored spectrum; storage
        /// that is not an FTSpectrum reads as emission.
        /// </summary>
        public override SpectrumType Type
        {
            get
            {
                FTSpectrum spectrum = m_storedSpectrum as FTSpectrum;
                if (null != spectrum)
                {
                    return spectrum.Type;
                }
                return SpectrumType.TYPE_EMISSION;
            }
        }
        /// <summary>
        /// Reallocates the existing spectrum to newLength; unlike SetupSpectrum it neither creates
        /// a spectrum when none exists nor restamps the type.
        /// </summary>
        public void Resize(uint newLength,[MarshalAs(UnmanagedType.U1)] bool addX,[MarshalAs(UnmanagedType.U1)] bool addPhase)
        {
            m_storedSpectrum.Allocate(newLength, addX, addPhase);
        }
        public void Resize(uint newLength,[MarshalAs(UnmanagedType.U1)] bool addX)
        {
            m_storedSpectrum.Allocate(newLength, addX, false);
        }
        /// <summary>
        /// Units are stored as unsigned codes, and Unit.Create rebuilds a Unit object from the
        /// code; with no spectrum the result is Unit_Unknown.
        /// </summary>
        public override Unit GetXAxisUnit()
        {
            ISpectrum spectrum = m_storedSpectrum;            
            if (null == spectrum)
            {
                return new Unit_Unknown();
            }
            return Unit.Create((int)spectrum.xAxisUnit);
        }

        public override Unit GetYAxisUnit()
        {
            ISpectrum spectrum = m_storedSpectrum;            
            if (null == spectrum)
            {
                return new Unit_Unknown();
            }
            return Unit.Create((int)spectrum.yAxisUnit);
        }

        /// <summary>
        /// Stores newUnit.ToInt() as the unit code; with no spectrum the call has no effect.
        /// </summary>
        public override void ReInterpretXAxisUnit(Unit newUnit)
        {
            if (null != m_storedSpectrum)
            {                
                    m_storedSpectrum.xAxisUnit = (UInt32)newUnit.ToInt();                
            }
        }

        public override void ReInterpretYAxisUnit(Unit newUnit)
        {
            if (null != m_storedSpectrum)
            {
                m_storedSpectrum.yAxisUnit = (UInt32)newUnit.ToInt();
            }
        }


        /// <summary>
        /// Points directly into the stored spectrum's arrays; TraceData_Spectrum overrides this and
        /// GetXArray to point at its display copy when one exists.
        /// </summary>
        public virtual unsafe float* GetSpectralData()
        {
            return m_storedSpectrum.GetSpectralData();
        }

        public virtual unsafe float* GetXArray()
        {
            return m_storedSpectrum.GetXArray();
        }

        public virtual unsafe float* GetPhaseArray()
        {
            return m_storedSpectrum.GetPhaseArray();
        }

        /// <summary>
        /// Returns 0 when no spectrum is stored, so callers can size loops without checking for
        /// null.
        /// </summary>
        public UInt32 GetLength()
        {
            ISpectrum spec = m_storedSpectrum;
            if (null == spec)
            {
                return 0;
            }

            return spec.Length;
        }

        public ISpectrum GetSpectrum()
        {            
             return m_storedSpectrum;            
        }

        /// <summary>
        /// The base displays the stored data itself; TraceData_Spectrum overrides this to return
        /// its converted copy.
        /// </summary>
        public virtual ISpectrum GetDisplayedSpectrum()
        {
            return m_storedSpectrum;            
        }

        public FTSpectrum GetFTSpectrum()
        {
            return m_storedSpectrum as FTSpectrum;
        }

        /// <summary>
        /// Raw native data is available only when the stored object is a Spectrum; any other
        /// implementation gives null, which SaveToFile then passes to the native writer.
        /// </summary>
        public unsafe spectrum_t* GetRawData()
        {
            Spectrum spectrum = m_storedSpectrum as Spectrum;
            if (null != spectrum)
            {
                return spectrum.GetRawData();
            }
            return null;
        }

        /// <summary>
        /// Offset and ScaleFactor affect only GetValueAtIndex; the arrays, GetValueAtX and saved
        /// files all use the raw values.
        /// </summary>
        public double Offset
        {
            get { return this.m_offset; }
            set { this.m_offset = value; }
        }

        public double ScaleFactor
        {
            get { return this.m_scaleFactor; }
            set { this.m_scaleFactor = value; }
        }

        /// <summary>
        /// Each subclass names its spectrum type here; SetupSpectrum stamps it onto spectra it
        /// allocates.
        /// </summary>
        protected abstract SpectrumType GetSpectrumType();

        /// <summary>
        /// Drops the reference without disposing it; TraceData_Spectrum calls this when releasing
        /// its own state.
        /// </summary>
        protected void DeleteSpectrum()
        {
            m_storedSpectrum = null;
        }

        protected uint GetADCBitNum()
        {
            return m_storedSpectrum.ADCBitCount;
        }

        /// <summary>
        /// Storage that is not an FTSpectrum has no compensation value and reports 0.0;
        /// GetInterferogramOffset below follows the same rule.
        /// </summary>
        protected double GetApodizationPowerCompensation()
        {
            FTSpectrum spec = m_storedSpectrum as FTSpectrum;
            if (null != spec)
            {
                return spec.ApodizationPowerCompensation;
            }
            return 0.0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected bool IsEnvelope()
        {
            FTSpectrum spectrum = m_storedSpectrum as FTSpectrum;
            if (null != spectrum)
            {
                return (spectrum.Type == SpectrumType.TYPE_INTERFEROGRAM_ENVELOPE);
            }
            return false;
        }

        protected double GetInterferogramOffset()
        {
            FTSpectrum spectrum = m_storedSpectrum as FTSpectrum;
            if (null != spectrum)
            {
                return spectrum.InterferogramOffset;
            }
            return 0.0;
        }

        /// <summary>
        /// Forwards to FileWriteProgress only when a handler is attached, so a save with no
        /// subscriber finishes without any report.
        /// </summary>
        private unsafe void AsyncFileWriteProgressCB(UInt32 fileIndex, int status, Double progress, void* userData, sbyte* errorMessages)
        {
            if (FileWriteProgress != null)
                FileWriteProgress(fileIndex, status, progress, userData, errorMessages);
        }
        /// <summary>
        /// Writes the spectrum to a file in the given format through the native library.
        /// </summary>
        public override unsafe void SaveToFile(string fileName, SPECTRUM_FILE_FORMAT format)
        {
            // The name is copied into unmanaged ANSI memory for the native writer and freed in the
            // finally block, even when the write throws.
            sbyte* cFileName = (sbyte*)(void*)Marshal.StringToHGlobalAnsi(fileName);
            try
            {
                int result = Module1.FTS_WriteSpectrum(GetRawData(), cFileName, (int)format);
                // Any nonzero native result is treated as failure and surfaces as an IOException
                // carrying the code.
                if (0 != result)
                {
                    throw new System.IO.IOException(String.Format("Failed to write trace to file '{0}', error given was {1:D}", fileName, result));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(new IntPtr(cFileName));
            }
        }

        /// <summary>
        /// Writes the file like SaveToFile and reports the outcome through FileWriteProgress.
        /// </summary>
        public override unsafe void SaveToFile_Async(string fileName, SPECTRUM_FILE_FORMAT format, uint identifier, bool* fCancel, void* data)
        {
            // Runs the save synchronously on the caller's thread; it reports success unless
            // SaveToFile throws.
            int status = (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS;
            try
            {
                SaveToFile(fileName, format);
            }
            catch (Exception)
            {
                // Any exception, including the IOException raised for a nonzero native result, is
                // caught here and reported as FILE_IO_PROGRESS_FILE_READ_ERROR.
                status = (int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR;
            }
            // Progress is reported as 100 with no error text whether or not the save succeeded,
            // and data comes back to the handler as userData.
            AsyncFileWriteProgressCB(identifier, status, 100.0, data, null);
        }

        public void Dispose()
        {
            // Stops the runtime from finalizing this object once it has been disposed explicitly.
            Dispose(true);
            GC.SuppressFinalize(this);            
        }

     
    };
}
