/*
 * Abstract base for a displayable trace. It declares the data, unit and file operations that each
 * concrete trace must supply. The only state it keeps is a file name, a last real-time update
 * option string and two progress delegates. By default a trace reports the emission type and is
 * neither spectrum nor interferogram, and subclasses override these. The scaling overload of
 * ConvertYAxisDataTo is built on the abstract Unit overload, so subclasses only implement
 * conversion to a concrete Unit.
 */
using System;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    public abstract class TraceData
    {
        /// <summary>
        /// Progress delegates stay null until a caller assigns them; the array-based subclass
        /// invokes FileWriteProgress after an asynchronous save.
        /// </summary>
        public FileIOProgressCallback FileWriteProgress;
        public FileIOProgressCallback FileReadProgress;
        private string FileName;
        private string LastRealTimeUpdateString;

        public TraceData()
        {
            // Starting from an empty string means GetFileName returns "" rather than null until
            // SetFileName is called.
            FileName = "";

        }

        /// <summary>
        /// TraceData_ArrayData overrides this to report the stored spectrum's own type.
        /// </summary>
        public virtual SpectrumType Type { get { return SpectrumType.TYPE_EMISSION; } }

        public abstract void Clear();
        public abstract void Free();
        [return: MarshalAs(UnmanagedType.U1)]
        public abstract bool IsEmpty();

        public abstract TraceData Clone();
        public abstract string TypeDescription { get; }
        public abstract string GetName();
        public abstract string GetComment();
        public abstract void SetName(string A_0);
        public abstract void SetComment(string A_0);
        public abstract Unit GetXAxisUnit();
        public abstract Unit GetYAxisUnit();
        public abstract double GetValueAtX(double X);
        public abstract double GetValueAtIndex(double X);
        public abstract double GetIndexAtX(double X);
        public abstract void ConvertXAxisDataTo(Unit newUnit);
        public abstract void ConvertYAxisDataTo(Unit newUnit);
        // careful! This only relabels the axis unit and does NOT in any
        // way convert the data values.
        public abstract void ReInterpretXAxisUnit(Unit newUnit);
        public abstract void ReInterpretYAxisUnit(Unit newUnit);
        public abstract double XMin();
        public abstract double XMax();


        /// <summary>
        /// Both checks compare false with true, so the base answers no; TraceData_Spectrum
        /// overrides IsSpectrum to return true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSpectrum()
        {
            return (false == true);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsInterferogram()
        {
            return (false == true);
        }

        public virtual string GetFileName()
        {
            return FileName;
        }
        public virtual void SetFileName(string s)
        {
            FileName = s;
        }
        public abstract void SaveToFile(string fileName, SPECTRUM_FILE_FORMAT format);
        public virtual string LastRealTimeUpdateOption
        {
            get { return LastRealTimeUpdateString; }
            set { LastRealTimeUpdateString = value; }
        }     
        /// <summary>
        /// Asks UnitConversions for the concrete Unit that matches the current Y unit under the
        /// given scaling and power mode. It then hands that Unit to the abstract overload, which
        /// does the actual data conversion.
        /// </summary>
        public virtual void ConvertYAxisDataTo(AXIS_SCALING scaling, AXIS_POWER_MODE powerMode)
        {
            UnitConversions translator = new UnitConversions();
            Unit equivalentYUnit = translator.GetEquivalentUnit(this.GetYAxisUnit(), scaling, powerMode);
            this.ConvertYAxisDataTo(equivalentYUnit);
        }

        public abstract unsafe void SaveToFile_Async(string fileName, SPECTRUM_FILE_FORMAT format, uint identifier,
                                 bool* fCancel, void* data);
    }
}
