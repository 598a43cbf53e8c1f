using System;


namespace FTSCommon
{
    /// <summary>
    /// SmoothType Factory 
    /// </summary>
    public abstract partial class SmoothType
    {
        public abstract string GetParameterDescription(ushort parameterIndex);

        /// <summary>
        /// Builds a descriptive String from the smoothing algorithm argument values.
        /// </summary>
        /// <param name="smoothParam0"></param>
        /// <param name="smoothParam1"></param>
        /// <returns></returns>
        public unsafe virtual System.String ToString(UInt16 smoothParam0, UInt16 smoothParam1)
        {
            // Always formats two parameters, e.g. Binomial with 5 and 2 gives "Binomial (Width=5,
            // NPasses=2)".
            return String.Format("{0:S} ({1:S}={2:D}, {3:S}={4:D})", this.ToString(), this.GetParameterDescription(0), smoothParam0, this.GetParameterDescription(1), smoothParam1);
        }

        /// <summary>
        /// The same text built from a raw array holding the two parameters.
        /// </summary>
        public unsafe virtual System.String ToString(UInt16* parameters)
        {
            return this.ToString(parameters[0], parameters[1]);
        }

        //! Indicate a general Typestring
        public override string ToString()
        {
            return "Smooth";
        }

        /// <summary>
        /// Defaults for every parameter index: range 1 to 10000, step 1, default 1; subclasses
        /// override per index.
        /// </summary>
        public virtual int GetParameterMinimumValue(UInt16 parameterIndex)
        {
            return 1;
        }

        public virtual int GetParameterMaximumValue(UInt16 parameterIndex)
        {
            return 10000;
        }

        public virtual int GetParameterValueIncrement(UInt16 parameterIndex)
        {
            return 1;
        }

        public virtual int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            return 1;
        }

    };

    /// <summary>
    /// No Smooth
    /// </summary>
    public class SmoothType_None : SmoothType
    {
        /// <summary>
        /// Overload taking a raw parameter array; for no smoothing the parameters are ignored.
        /// </summary>
        public unsafe override string ToString(ushort* parameters)
        {
            return "None";
        }

        public override System.String ToString()
        {
            return "None";
        }

        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            return String.Format("Param{0:D}", parameterIndex);
        }

    };

    /// <summary>
    /// Returned by the factory for any unrecognised smoothing code; it uses the base limits.
    /// </summary>
    public class SmoothType_Unknown : SmoothType
    {
        public override System.String ToString()
        {
            return "Unknown";
        }

        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            return "Param" + parameterIndex;
        }

    };

    /// <summary>
    /// Gaussian type smoothing
    /// </summary>
    public class SmoothType_Gaussian : SmoothType
    {
        /// <summary>
        /// Name of the Gaussian smoothing.
        /// </summary>
        /// <returns></returns>
        public override System.String ToString()
        {
            return "Gaussian";
        }

        /// <summary>
        /// Return descriptions of parameters
        /// </summary>
        /// <returns></returns>
        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            // Any index other than 0 is described as the second parameter, including indices above
            // 1.
            if (parameterIndex == 0) return "Width";
            return "NPasses";
        }

        /// <summary>
        /// Return Defaults of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            return 3;
        }

    };

    /// <summary>
    /// Binomial smoothing
    /// </summary>
    public class SmoothType_Binomial : SmoothType
    {
        public override System.String ToString()
        {
            return "Binomial";
        }

        /// <summary>
        /// Return descriptions of parameters
        /// </summary>
        /// <returns></returns>
        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            if (parameterIndex == 0) return "Width";
            return "NPasses";
        }

        public override int GetParameterValueIncrement(UInt16 parameterIndex)
        {
            // Width steps by 2, which keeps an odd width odd when starting from the default 3.
            return parameterIndex == 0 ? 2 : 1;
        }

        /// <summary>
        /// Return Defaults of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            return 3;
        }
    };

    /// <summary>
    /// Moving average algorithm.
    /// </summary>
    public class SmoothType_MovingAverage : SmoothType
    {
        public override System.String ToString()
        {
            return "Moving Average";
        }

        /// <summary>
        /// Return descriptions of parameters
        /// </summary>
        /// <returns></returns>
        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            if (parameterIndex == 0) return "Width";
            return "NPasses";
        }

        /// <summary>
        /// Return Increment of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterValueIncrement(UInt16 parameterIndex)
        {
            return parameterIndex == 0 ? 2 : 1;
        }

        /// <summary>
        /// Return Defaults of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            return 3;
        }

    };

    /// <summary>
    /// Fourier smoothing
    /// </summary>
    public class SmoothType_Fourier : SmoothType
    {
        public override System.String ToString()
        {
            return "Fourier";
        }

        /// <summary>
        /// Return descriptions of parameters
        /// </summary>
        /// <returns></returns>
        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            if (parameterIndex == 0) return "%Points to Keep";
            return "Filter type";
        }

        /// <summary>
        /// Parameter 0 is a percentage 1..100; parameter 1 selects one of three filter types, 0..2.
        /// </summary>
        public override int GetParameterMinimumValue(UInt16 parameterIndex)
        {
            return parameterIndex == 0 ? 1 : 0;
        }

        public override int GetParameterMaximumValue(UInt16 parameterIndex)
        {
            return parameterIndex == 0 ? 100 : 2;
        }

        /// <summary>
        /// Return Defaults of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            // Returns 100 for parameter 0 and the minimum filter type for parameter 1.
            return parameterIndex == 0 ? 100 : GetParameterMinimumValue(parameterIndex);
        }

    };

    /// <summary>
    /// Savitsky Golay type smoothing
    /// </summary>
    public class SmoothType_SavitskyGolay : SmoothType
    {
        public override System.String ToString()
        {
            return "Savitsky-Golay";
        }

        /// <summary>
        /// Return descriptions of parameters
        /// </summary>
        /// <returns></returns>
        public override System.String GetParameterDescription(UInt16 parameterIndex)
        {
            if (parameterIndex == 0) return "Width";
            return "PolyOrder";
        }

        public override int GetParameterMinimumValue(UInt16 parameterIndex)
        {
            // Width starts at 3 and steps by 2, so it stays odd: 3, 5, 7, ...; polynomial order
            // ranges 0..20.
            return parameterIndex == 0 ? 3 : 0;
        }

        public override int GetParameterMaximumValue(UInt16 parameterIndex)
        {
            return parameterIndex == 0 ? 10000 : 20;
        }

        public override int GetParameterValueIncrement(UInt16 parameterIndex)
        {
            return parameterIndex == 0 ? 2 : 1;
        }

        /// <summary>
        /// Return Defaults of parameters
        /// </summary>
        /// <returns></returns>
        public override int GetParameterDefaultValue(UInt16 parameterIndex)
        {
            return 3;
        }

    };

    /// <summary>
    /// FTS smoothes factory and utility functions
    /// </summary>
    public abstract class SmoothTypes
    {
        /// <summary>
        /// Return an instance of the requested smoothtype
        /// </summary>
        /// <param name="smoothtype">The type of smoothing.</param>
        /// <returns>As SmoothType, since this covers all the others.</returns>
        static public SmoothType GetInstance(UInt16 smoothtype)
        {
            // These codes map to the stored smoothing type number; changing the mapping changes
            // how saved settings are read.
            switch (smoothtype)
            {
                case 0:
                    return new SmoothType_None();
                case 1:
                    return new SmoothType_Binomial();
                case 2:
                    return new SmoothType_SavitskyGolay();
                case 3:
                    return new SmoothType_Fourier();
                case 4:
                    return new SmoothType_MovingAverage();
                case 5:
                    return new SmoothType_Gaussian();
            }
            // Unrecognised codes yield an Unknown object instead of null, so callers can always
            // call ToString.
            return new SmoothType_Unknown();
        }
    }


    /// <summary>
    /// Contains options for Automatically saving spectra
    /// </summary>
    public class AutoStoreOptions
    {
        public bool Enabled;
        public String Directory;
        // The prefix to be inserted in file names. "" means no prefix.
        public String FilePrefix;
        // The suffix to be inserted in file names. "" means no suffix.
        public String FileSuffix;

        // The file format. Also contains hints of file name extension to be used.
        public SPECTRUM_FILE_FORMAT FileFormat;
        // Max number of files per subdirectory. 0 equals unlimited # files. Consider using this to avoid
        // flooding of a single directory with too many files.
        public UInt32 FilesPerSubDirectory;

        // The x axis unit to use when storing spectra to files
        public Unit XAxisUnit;
        // The y axis unit to use when storing spectra to files
        public Unit YAxisUnit;
    };
}
