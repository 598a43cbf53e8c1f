/*
 * Defines one OSAType per instrument model, each returning fixed constants for code, name, virtual
 * flag and wavelength range. Each virtual class derives from its real counterpart and overrides
 * only the code, name and virtual flag, so it inherits the real model's wavelength limits.
 * UnknownOSA is what OSAType.Create returns for an unrecognized code, and it reports zero for the
 * code and both limits.
 */
namespace FTSCommon
{
    /// <summary>
    /// Unknown OSA types
    /// </summary>
    public class UnknownOSA : OSAType
    {
        /// <summary>
        /// Zero does not collide with any code in ListAllOSAModels, whose codes start at 1.
        /// </summary>
        public override int GetInstrumentType()
        {
            return 0;
        }

        public override string TypeString()
        {
            return "Unknown OSA";
        }

        /// <summary>
        /// All real models also return false here; only the Virtual classes return true.
        /// </summary>
        public override bool IsVirtual()
        {
            return false;
        }

        /// <summary>
        /// Both limits are 0, so the range has zero width.
        /// </summary>
        public override double GetMinimumWavlength()
        {
            return 0;
        }

        public override double GetMaximumWavlength()
        {
            return 0;
        }
    }

    /// <summary>
    /// Reports code 1, the value that Create maps back to this class.
    /// </summary>
    public class OSA201 : OSAType
    {
        public override int GetInstrumentType()
        {
            return 1;
        }

        public override string TypeString()
        {
            return "OSA201";
        }

        public override bool IsVirtual()
        {
            return false;
        }

        /// <summary>
        /// VirtualOSA201 also reports this range of 350 to 1100, because it does not override the
        /// wavelength methods.
        /// </summary>
        public override double GetMinimumWavlength()
        {
            return (double)350;
        }

        public override double GetMaximumWavlength()
        {
            return(double)1100;
        }
    }

    public class OSA202 : OSAType
    {
        public override int GetInstrumentType()
        {
            return 2;
        }

        public override string TypeString()
        {
            return "OSA202";
        }

        public override bool IsVirtual()
        {
            return false;
        }

        public override double GetMinimumWavlength()
        {
            return (double)600;
        }

        public override double GetMaximumWavlength()
        {
            return(double)1700;
        }
    }

    /// <summary>
    /// OSA203 and OSA204 share the lower limit of 1000 and differ only in their upper limits, 2500
    /// and 3300.
    /// </summary>
    public class OSA203 : OSAType
    {
        public override int GetInstrumentType()
        {
            return 3;
        }

        public override string TypeString()
        {
            return "OSA203";
        }

        public override bool IsVirtual()
        {
            return false;
        }

        public override double GetMinimumWavlength()
        {
            return (double)1000;
        }

        public override double GetMaximumWavlength()
        {
            return (double)2500;
        }
    }

    public class OSA204 : OSAType
    {
        public override int GetInstrumentType()
        {
            return 4;
        }

        public override string TypeString()
        {
            return "OSA204";
        }

        public override bool IsVirtual()
        {
            return false;
        }

        public override double GetMinimumWavlength()
        {
            return (double)1000;
        }

        public override double GetMaximumWavlength()
        {
            return (double)3300;
        }
    }

    /// <summary>
    /// Has the highest limits among the models, 1500 to 5000.
    /// </summary>
    public class OSA205 : OSAType
    {
        public override int GetInstrumentType()
        {
            return 5;
        }

        public override string TypeString()
        {
            return "OSA205";
        }

        public override bool IsVirtual()
        {
            return false;
        }

        public override double GetMinimumWavlength()
        {
            return (double)1500;
        }

        public override double GetMaximumWavlength()
        {
            return (double)5000;
        }
    }

    /// <summary>
    /// Returns code 256, which Create handles in its first switch because the test there is model
    /// &lt;= 256, not model &lt; 256.
    /// </summary>
    public class VirtualOSA201 : OSA201
    {
        public override int GetInstrumentType()
        {
            return 256;
        }

        public override string TypeString()
        {
            return "Virtual OSA201";
        }

        public override bool IsVirtual()
        {
            return true;
        }
    }

    /// <summary>
    /// Codes 512 and above are handled by the second switch in Create.
    /// </summary>
    public class VirtualOSA202 : OSA202
    {
        public override int GetInstrumentType()
        {
            return 512;
        }

        public override string TypeString()
        {
            return "Virtual OSA202";
        }

        public override bool IsVirtual()
        {
            return true;
        }
    }

    public class VirtualOSA203 : OSA203
    {
        public override int GetInstrumentType()
        {
            return 768;
        }

        public override string TypeString()
        {
            return "Virtual OSA203";
        }

        public override bool IsVirtual()
        {
            return true;
        }
    }

    public class VirtualOSA204 : OSA204
    {
        public override int GetInstrumentType()
        {
            return 1024;
        }

        public override string TypeString()
        {
            return "Virtual OSA204";
        }

        public override bool IsVirtual()
        {
            return true;
        }
    }

    /// <summary>
    /// Keeps the OSA205 range of 1500 to 5000 and differs only in code 1280, its name and IsVirtual
    /// returning true.
    /// </summary>
    public class VirtualOSA205: OSA205
    {
        public override int GetInstrumentType()
        {
            return 1280;
        }

        public override string TypeString()
        {
            return "Virtual OSA205";
        }

        public override bool IsVirtual()
        {
            return true;
        }
    }
}
