using System;
using System.Collections.Generic;
using System.Linq;
using DortaTo;

namespace FTSCommon
{
    /**
     * A Unit encapsulates an MKS based measurement unit. It is used to generalize unit conversion.
     **/
    public abstract class Unit
    {
        /**
         * 
         * @param unitString The string representation of a unit
         * @return The unit corresponding to the provided string representation
         * @throws ArgumentException Thrown when an unknown unit string is provided
         */
        public static Unit Create(String unitString)
        {
            // A null string is reported as an ArgumentException, not an ArgumentNullException.
            if (null == unitString)
                throw new ArgumentException("Unit::Create cannot create a unit from a NULL string.");

            // Matching compares the string with each unit's ToString exactly and case-sensitively,
            // and the first match wins. Unit_Y_Log_Intensity and Unit_Y_Log_CalibratedIntensity
            // both print "Log. Intensity", and Log Intensity comes first in the list, so that
            // string always yields Log Intensity.
            foreach (Unit unit in GetListOfKnownUnits())
            {
                // Going back through Create(int) gives a fresh instance, so the cached list
                // entries are never handed out.
                if (unitString.Equals(unit.ToString()))
                    return Create(unit.ToInt());
            }

            throw new ArgumentException("Provided unit string (" + unitString + ") does not represent a known unit.");
        }
        /**
         * 
         * @param unit The integer index representation of the unit to retreive. Generally, one will never call
         * this function because the value is known at compile time. Germane to interacting with native
         * code.
         * @return The unit corresponding to the provided integer index
         */
        public static Unit Create(int unit)
        {
            // Axis units use small codes (1 to 9) and value units start at 32769, which is 0x8001.
            // Any unknown code returns Unit_Unknown rather than throwing.
            switch (unit)
            {
                case 0: return new Unit_No_Unit();
                case 32769: return new Unit_Y_AU();
                case 32770: return new Unit_Y_Counts();
                case 32771: return new Unit_Y_dBm();
                case 32772: return new Unit_Y_dBm_norm();
                case 1: return new Unit_X_cm();
                case 2: return new Unit_X_wavenumbers();
                case 3: return new Unit_X_THz();
                case 4: return new Unit_X_nm_vac();
                case 5: return new Unit_X_nm_air();
                case 6: return new Unit_X_eV();
                case 32773: return new Unit_Y_mW();
                case 32774: return new Unit_Y_mW_norm();
                case 32775: return new Unit_Y_Percent();
                case 7: return new Unit_X_Index();
                case 32776: return new Unit_Y_Radians();
                case 32777: return new Unit_Y_Degrees();
                case 32778: return new Unit_Y_Celsius();
                case 32779: return new Unit_Y_Kelvin();
                case 32780: return new Unit_Y_HectoPascals();
                case 32781: return new Unit_Y_Log();
                case 32782: return new Unit_Y_dB();
                case 32783: return new Unit_Y_PercentagePoints();
                case 32784: return new Unit_Mixed();
                case 32785: return new Unit_Y_Intensity();
                case 32786: return new Unit_Y_Log_Intensity();
                case 32787: return new Unit_Y_CalibratedIntensity();
                case 32788: return new Unit_Y_Log_CalibratedIntensity();
                case 8: return new Unit_X_Second();
                case 9: return new Unit_X_Pixel();
                default: return new Unit_Unknown();
            }
        }
        /**
         * Abstract copy function - ensures that all derived types will have the ability to copy.
         **/
        public abstract Unit Copy();

        /**
         * This function returns a prefix string given a prefix order.
         * @param prefixOrder
         * @return The prefix string
         **/
        public static String GetSIPrefix(int prefixOrder)
        {
            // The switch is shifted by 18 so that atto (-18) lands on case 0. Only listed orders
            // get a letter; any other order, such as -1, falls to the "10^n " form, for example
            // "10^-1 ".
            switch (prefixOrder + 18)
            {
                case 0:
                    return "a";
                case 3:
                    return "f";
                case 6:
                    return "p";
                case 9:
                    return "n";
                case 12:
                    return "µ";
                case 15:
                    return "m";
                // Centi (-2) is the only order here that is not a multiple of 3.
                case 16:
                    return "c";
                case 18:
                    return "";
                case 21:
                    return "k";
                case 24:
                    return "M";
                case 27:
                    return "G";
                case 30:
                    return "T";
                case 33:
                    return "P";
                case 36:
                    return "E";
                default:
                    return String.Format("10^{0:D} ", prefixOrder);
            }
        }
        /**
         * This function attempts to convert a unit into another unit specified by an int. If the
         * provided int is the current unit, the original value is returned.
         * @param double value The value being converted
         * @param previousUnit The unit index indicating the current unit
         * @param atmPressure_hPa The atmospheric pressure. Used if power units require conversion.
         * @param airTemp_c The air temperature. Used if power units require conversion.
         * @param relativeHumididty_perc The relative humidity of the air. Used if power units require conversion.
         * @return The converted value or the input value
         */
        public virtual double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            // The base class accepts only an identity conversion; subclasses add their own source
            // units.
            if (previousUnit == ToInt())
                return value;
            throw new ConversionException("Cannot convert values to " + this.ToString());
        }

        /**
         * This function attempts to convert a unit into another unit specified by an int. If the
         * provided int is the current unit, the original value is returned.
         * @param double value The value being converted
         * @param previousUnit The unit index indicating the current unit
         * @param env The environment under which the measurement was taken.
         */
        public virtual double ConvertValueTo(double value, int previousUnit, AtmosphericEnvironment env)
        {
            if (previousUnit == ToInt())
                return value;

            // The environment fields are unpacked in pressure, temperature, humidity order to
            // match the five-argument overload.
            return ConvertValueTo(value, previousUnit, env.pressure_hPa, env.temperature_c, env.relHum);
        }

        /**
         * This function attempts to convert a unit into another unit specified by a Unit. If the
         * provided Unit is the same as this Unit, no change is made.
         * @param double value The value being converted
         * @param previousUnit The unit indicating the current unit
         * @param env The environment under which the measurment was taken.
         */
        public virtual double ConvertValueTo(double value, Unit previousUnit, AtmosphericEnvironment env)
        {
            // A null previousUnit, or a null env on a non-identity path, throws
            // NullReferenceException.
            if (ToInt() == previousUnit.ToInt())
                return value;
            if (previousUnit is Unit_Wavenumber_InverseVacuumMeters) // converted through cm⁻¹
                return this.ConvertValueTo(value * 0.01, 2, env.pressure_hPa, env.temperature_c, env.relHum);

            return this.ConvertValueTo(value, previousUnit.ToInt(), env.pressure_hPa, env.temperature_c, env.relHum);
        }

        /**
         * This function converts an entire spectrum into this unit.
         * @param spectrum The spectrum who is being converted
         */
        public virtual void ConvertSpectrumTo(ISpectrum spectrum)
        {
            spectrum.ConvertTo(this);
        }

        /**
         * This function converts the spectrum record into this unit: the x axis when this is an
         * x-axis unit (the axis becomes an array, kept ascending), else every y value (absolute
         * power to or from power density per x unit by the library first).
         * @param spectrum The spectrum who is being converted
         */
        public virtual unsafe void ConvertSpectrumTo(spectrum_t* spectrum)
        {
            AtmosphericEnvironment env = new AtmosphericEnvironment(spectrum->pressure, spectrum->temperature, spectrum->relativeHumidity);
            bool isXUnit = ToInt() < 0x8000;
            int previousUnit = isXUnit ? spectrum->xAxisUnit : spectrum->yAxisUnit;
            if (previousUnit == ToInt())
                return;
            if (!isXUnit)
            {
                if (IsNormalized() != Create(previousUnit).IsNormalized())
                {
                    if (IsNormalized()) Module1.FTS_ConvertSpectrum_To_PowerDensity(spectrum);
                    else Module1.FTS_ConvertSpectrum_To_AbsolutePower(spectrum);
                    previousUnit = spectrum->yAxisUnit;
                }
                for (uint i = 0; i < spectrum->length; i++)
                    spectrum->I[i] = (float)ConvertValueTo(spectrum->I[i], previousUnit, env);
                spectrum->yAxisUnit = ToInt();
                return;
            }
            SpectrumManagement.AddXArrayToSpectrum(spectrum);
            uint n = spectrum->length;
            for (uint i = 0; i < n; i++)
                spectrum->X[i] = (float)ConvertValueTo(spectrum->X[i], previousUnit, env);
            if (n > 1 && spectrum->X[0] > spectrum->X[n - 1])
            {
                for (uint i = 0, j = n - 1; i < j; i++, j--)
                {
                    Swap.Values(ref spectrum->X[i], ref spectrum->X[j]);
                    Swap.Values(ref spectrum->I[i], ref spectrum->I[j]);
                    if (null != spectrum->phi) Swap.Values(ref spectrum->phi[i], ref spectrum->phi[j]);
                }
            }
            if (n > 0)
            {
                spectrum->xMin = spectrum->X[0];
                spectrum->xMax = spectrum->X[n - 1];
            }
            spectrum->xAxisUnit = ToInt();
        }
        /**
         * This function converts a function into the compatible unit
         **/
        public virtual void ConvertFunctionTo(IFunction function)
        {
            // The conversion counts as done when either the input or the output unit already
            // matches, so an axis unit and a value unit both short-circuit here.
            if (ToInt() == function.InputUnit.ToInt() || ToInt() == function.OutputUnit.ToInt())
                return; //Already of this unit.

            throw new ConversionException("Illegal unit conversion. Cannot convert value from " + function.OutputUnit.ToString() + " to " + this.ToString());
        }

        /**
         * This function returns a copy of this unit, with the differentiated version for units that have them (ret instant power == 'power').
         **/
        public virtual Unit Differentiate()
        { return Copy(); }

        /**
         * This function returns a copy of this unit, with the equivalent linearized version for units that have them (ie power == 'raw power').
         **/
        public virtual Unit GetEquivalentLinearUnit()
        { return Copy(); }

        /**
         * This function returns a copy of this unit, with the equivalent logarithmic version for units that have them (ie power == 'log10(power)').
         **/
        public virtual Unit GetEquivalentLogUnit()
        { return Copy(); }

        /**
         * This function returns true if the result of the conversion must be normalized before being copied to the buffer.
         **/
        public virtual bool IsNormalized()
        { return false; }

        /**
         * This function returns the Unit_Y type of a spectrum.
         **/
        public virtual UInt16 ToYAxisUnit()
        { return (UInt16)this.ToInt(); }

        public virtual bool IsLinearPower()
        { return false; }

        public virtual bool IsLogPower()
        { return false; } 

        public virtual bool IsLinear()
        { return true; }

        /**
         * This function returns a boolean indicating whether or not this unit can receive an SI prefix
         * @return Bool indicating whether or not this unit type suppoprts SI prefixes
         **/
        public abstract bool CanUseSIPrefix();

        /**
         * This function returns the SI prefix order of the unit. It is 0 if there is no prefix.
         * @return int Indicating the order of the SI prefix
         **/
        public abstract int PrefixOrder();

        /**
         * This function returns an integer index representing this unit. Only useful in transactions with
         * the DLL.
         * @return int
         */
        public abstract int ToInt();

        /**
         * This function returns the string representation of this unit, sans prefix.
         **/
        public abstract String ToString_NoPrefix();

        public abstract String ToString_Description();

        /**
         * This function tests to see whether or not units are equivalent; i.e. both have the same numeric index.
         * @return true if the other unit is equivalent to this one, false otherwise
         */
        public bool Equals(Unit other)
        { return ToInt() == other.ToInt(); }

        /// <summary>
        /// These are ordinary methods named like operators; they do not overload == or != for C#
        /// callers.
        /// </summary>
        public bool op_Equality(int u2)
        { return ToInt() == u2; }

        public bool op_Inequality(int u2)
        { return ToInt() != u2; }
        
        /// <summary>
        /// The list is built lazily on first use without locking, so concurrent first calls may
        /// each build one; the results are equal. Its order decides which unit wins for duplicate
        /// strings.
        /// </summary>
        /// The integer indices of the y units that UnitConversions switches between.
        public const int Y_Log_Unknown = 32781;
        public const int Y_dBm = 32771;
        public const int Y_dBm_norm = 32772;
        public const int Y_mW = 32773;
        public const int Y_mW_norm = 32774;
        public const int Y_Intensity = 32785;
        public const int Y_Log = 32786;
        public const int Y_CalibratedIntensity = 32787;
        public const int Y_Log_CalibratedIntensity = 32788;

        /// The integer indices of the wavelength x units, for comparing with a spectrum's x unit.
        public static uint unitFlagWAVELENGTH_nm_vac() { return 4; }
        public static uint unitFlagWAVELENGTH_nm_air() { return 5; }

        private static LinkedList<Unit> GetListOfKnownUnits()
        {
            if (null == s_list)
            {
                s_list = new LinkedList<Unit>();
                s_list.AddLast(new Unit_Unknown());
                s_list.AddLast(new Unit_Y_dB());
                s_list.AddLast(new Unit_Y_dBm());
                s_list.AddLast(new Unit_Y_dBm_norm());
                s_list.AddLast(new Unit_Y_mW());
                s_list.AddLast(new Unit_Y_mW_norm());
                s_list.AddLast(new Unit_Y_Counts());
                s_list.AddLast(new Unit_Y_Intensity());
                s_list.AddLast(new Unit_Y_CalibratedIntensity());
                s_list.AddLast(new Unit_Y_Log_Intensity());
                s_list.AddLast(new Unit_Y_Log_CalibratedIntensity());
                s_list.AddLast(new Unit_No_Unit());
                s_list.AddLast(new Unit_Y_Log());
                s_list.AddLast(new Unit_Y_AU());
                s_list.AddLast(new Unit_Y_Percent());
                s_list.AddLast(new Unit_Y_Radians());
                s_list.AddLast(new Unit_Y_Degrees());
                s_list.AddLast(new Unit_Y_Celsius());
                s_list.AddLast(new Unit_Y_Kelvin());
                s_list.AddLast(new Unit_Y_HectoPascals());
                s_list.AddLast(new Unit_Y_PercentagePoints());
                s_list.AddLast(new Unit_Mixed());
                s_list.AddLast(new Unit_X_wavenumbers());
                s_list.AddLast(new Unit_X_cm());
                s_list.AddLast(new Unit_X_eV());
                s_list.AddLast(new Unit_X_nm_air());
                s_list.AddLast(new Unit_X_nm_vac());
                s_list.AddLast(new Unit_X_THz());
                s_list.AddLast(new Unit_X_Index());
                s_list.AddLast(new Unit_X_Pixel());
                s_list.AddLast(new Unit_X_Second());
            }

            return s_list;
        }
        private static LinkedList<Unit> s_list;
    }

    public class Unit_No_Unit : Unit
    {
        public override Unit Copy() { return new Unit_No_Unit(); }
    
        override public double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            // Only No_Unit (0) and Log (32781) are accepted as sources; Log values are raised back
            // to linear, so 2 becomes 100.
            if (0 == previousUnit) //Suppports ONLY None.
                return value;
            else if (32781 == previousUnit) //Unit_Y_Log
                return Math.Pow(10.0, value);

            //Otherwise, the conversion cannot be made
            throw new ConversionException("Cannot convert values to " + this.ToString());
        }

        public override void ConvertFunctionTo(IFunction function)
        {
            //Determine if this conversion is valid
            if (function.OutputUnit.ToInt() != 0
                && function.OutputUnit.ToInt() != 32773 //Power
                && function.OutputUnit.ToInt() != 32774) //Normalized power
            {
                if (function.OutputUnit.ToInt() == 32781) //Log Units
                {
                    // Log output is undone with Pow10; for example an output of 3 becomes 1000.
                    function.function = new Pow10(function.function);
                    function.OutputUnit = Copy();
                }
                else if (function.OutputUnit.ToInt() == 32771 || function.OutputUnit.ToInt() == 32772) //dbm, dbm normalized
                {
                    // dBm output is scaled by 0.1 and then mapped through Pow10; for example an
                    // output of 20 becomes 10^(20 * 0.1) = 100.
                    function.function = new Pow10(new Multiplication(function.function, new Scalar(0.1)));
                    function.OutputUnit = Copy();
                }
                else
                {
                    throw new ConversionException("Illegal unit conversion to mW");
                }
            }
        }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }
        public override int ToInt() { return 0; }

        public override Unit GetEquivalentLogUnit()
        {
            return new Unit_Y_Log();
        }

        public override string ToString() { return "-"; }
        public override string ToString_NoPrefix() { return "-"; }
        public override string ToString_Description() { return "-"; }
    }

    public abstract class Unit_Y_AxisUnit : Unit
    {
    }

    /* 
    * This class represents power (on the y-axis), which may be ambiguous in absolute or distance
    * measurements.
    */
    public abstract class Unit_Power : Unit_Y_AxisUnit
    {
    }

    /* 
    * This class represents an intensity value - a value between 0 and 1 (uncalibrated) or 0 and calibration factor
    */
    public abstract class Unit_Fraction : Unit_Y_AxisUnit
    {
    }

    /* 
    * This class represents a calibrated intensity value - a value between 0 and the calibration factor
    */
    public abstract class Unit_CalibratedFraction : Unit_Y_AxisUnit
    {
        public override double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            if (previousUnit == this.ToInt())
                return value;
            else if (previousUnit == 32787) //Unit_Y_CalibratedIntensity - convert to calibrated log
            {
                // Calibrated intensity goes to its log form; non-positive inputs map to 0.0
                // instead of -Infinity or NaN.
                if (value > 0.0)
                    return Math.Log10(value);
                else
                    return 0.0;
            }
            else if (previousUnit == 32788)
            {
                // Log calibrated intensity (32788) is raised back to linear; for example 2 becomes
                // 100.
                return Math.Pow(10.0, value);
            }
            
            throw new ConversionException("Illegal unit conversion. Cannot convert spectrum from " + Unit.Create(previousUnit).ToString() + " to '"
                + this.ToString() + "'.");
        }

        public override void ConvertFunctionTo(IFunction function)
        {
            // The target code comes from ToYAxisUnit, a UInt16 cast of ToInt, so every code shown
            // fits in it.
            int y = this.ToYAxisUnit();
            //Determine if this conversion is valid
            if (function.OutputUnit.ToInt() != y)
            {
                // Calibrated output is wrapped in Log10 and log calibrated output in Pow10. Which
                // of the two a given subclass receives depends on the source unit, not the target.
                if (function.OutputUnit.ToInt() == 32787) //Calibrated Intensity
                {
                    function.function = new Log10(function.function);
                    function.OutputUnit = this.Copy();
                }
                else if (function.OutputUnit.ToInt() == 32788)
                {
                    function.function = new Pow10(function.function);
                    function.OutputUnit = this.Copy();
                }
                else
                {
                    throw new ConversionException("Illegal unit conversion. Cannot convert spectrum from " + function.OutputUnit.ToString() + " to '"
                        + this.ToString() + "'.");
                }
            }
        }
    }

    /* 
    * This class represents temperature.
    */
    public abstract class Unit_Temperature : Unit_Y_AxisUnit
    {
        /// <summary>
        /// 273.15 is the Celsius-to-Kelvin offset.
        /// </summary>
        protected const double ABSOLUTE_ZERO = 273.15;     //Offset conversion factor
        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            if (previousUnit == this.ToInt())
                return value;

            double preConv = 0.0;
            // Only Kelvin (32779) and Celsius (32778) are accepted. A Kelvin source subtracts 273.15
            // and a Celsius source adds it; for example 300 becomes 26.85 and 20 becomes 293.15.
            // The target is never consulted beyond the equality check.
            switch (previousUnit)
            {
                case 32779:
                    preConv = -Unit_Temperature.ABSOLUTE_ZERO;
                    break;
                case 32778:
                    preConv = Unit_Temperature.ABSOLUTE_ZERO;
                    break;
                default:
                    throw new ConversionException("Illegal unit conversion. Cannot convert value from " + Unit.Create(previousUnit).ToString() + " to '"
                        + this.ToString() + "'.");
            }
            return preConv + value;
        }
        
        public override void ConvertFunctionTo(IFunction function)
        {
            //Determine if this conversion is valid
            int y = ToYAxisUnit();
            if (function.OutputUnit.ToInt() != y)
            {
                //Determine if this conversion is valid
                if (function.OutputUnit.ToInt() != 32779 && function.OutputUnit.ToInt() != 32778)
                {
                    throw new ConversionException("Illegal unit conversion. Cannot convert spectrum from " + function.OutputUnit.ToString()
                        + " to '" + this.ToString() + "'.");
                }
                double preConv;
                if (function.OutputUnit.ToInt() == 32779)
                    preConv = -ABSOLUTE_ZERO;
                else
                    preConv = ABSOLUTE_ZERO;

                // The offset is added after the wrapped function, with the same sign rule as
                // ConvertValueTo.
                function.function = new Addition(function.function, new Scalar(preConv));
                function.OutputUnit = Copy();
            }
        }
        public override string ToString_Description() { return "Temperature"; }
    }

    /* 
    * This class represents pressure.
    */
    public abstract class Unit_Pressure : Unit_Y_AxisUnit
    {
        public override string ToString_Description() { return "Pressure"; }
    }

    /* 
    * This class represents time.
    */
    public abstract class Unit_Time : Unit
    {
        public override string	ToString_Description() { return "Time"; }
    }

    /* 
    * This class represents angle (on Y-axis)
    */
    public abstract class Unit_Angle : Unit_Y_AxisUnit
    {
        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override void ConvertFunctionTo(IFunction function)
        {
            int y = this.ToYAxisUnit();
            //Determine if this conversion is valid
            if(function.OutputUnit.ToInt() != y)
            {
                //Determine if this conversion is valid
                if(function.OutputUnit.ToInt() != 32777 && function.OutputUnit.ToInt() != 32776)
                {
                    throw new ConversionException("Illegal unit conversion. Cannot convert spectrum from " + function.OutputUnit.ToString()
                        + " to '" + this.ToString() + "'.");
                }

                // The scale factor is found by converting 1.0 through ConvertValueTo. Environment
                // arguments are passed as zero because angles do not use them.
                double val = this.ConvertValueTo(1.0, function.OutputUnit.ToInt(), 0.0, 0.0, 0.0);
                function.function = new Multiplication(function.function, new Scalar(val));
                function.OutputUnit = Copy();
            }
        }
        public override string ToString_Description() { return "Angle"; }
        public override bool IsLogPower() { return false; }
    }
    /* 
    * This class represents X-axis units
    */
    public abstract class Unit_X_AxisUnit : Unit
    { }

    public abstract class Unit_Spectrum_XAxisUnit : Unit
    { }

    /* 
    * This class represents wavelength-like units
    */
    public abstract class Unit_Spectrum_WavelengthUnit : Unit_Spectrum_XAxisUnit
    {
        /// <summary>
        /// Wavelength conversion acts on the input (x) side by installing an input filter on the
        /// wrapped function, not by wrapping the function's output.
        /// </summary>
        public override void ConvertFunctionTo(IFunction function)
        {
            //Determine if this conversion is valid
            if (function.InputUnit.ToInt() != 5
                && function.InputUnit.ToInt() != 4)
            {
                if (function.InputUnit.ToInt() == 3) //THz
                    function.function.InputFilter = new Division(new Scalar(10000000 * 29.9792458 / 1000), new X());
                else if (function.InputUnit.ToInt() == 6) //eV
                    function.function.InputFilter = new Division(new Scalar(1e7 * 0.00012398418743309972), new X()); //eV to nm_vac conversion
                else if (function.InputUnit.ToInt() == 2) //1/cm
                    function.function.InputFilter = new Division(new Scalar(1e7), new X());
            }
        }

        public override bool CanUseSIPrefix() { return true; }

        public override int PrefixOrder() { return -9; }     //Nanometers

        public override string ToString_Description() { return "Wavelength"; }
    }
    /* 
    * This class represents logarithmic (log10) units
    */
    public class Unit_Y_Log : Unit_Y_AxisUnit
    {
        public override Unit Copy() { return new Unit_Y_Log(); }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            if (32781 == previousUnit)
                return value;
            else if(value <= 0.0)
                return 0.0;
            return Math.Log10(value);
        }

        public override void ConvertFunctionTo(IFunction function)
        {
            //Determine if this conversion is valid
            if (function.OutputUnit.ToInt() != 32781 //Unit_Y_Log
                && function.OutputUnit.ToInt() != 32771 //Unit_Y_dBm
                && function.OutputUnit.ToInt() != 32772) //Unit_Y_dBm_norm
            {
                if (function.OutputUnit.ToInt() == 0) //No unit
                {
                    function.function = new Log10(function.function);
                    function.OutputUnit = Copy();
                }
                else if (function.OutputUnit.ToInt() == 32773 || (function.OutputUnit.ToInt() == 32774))
                {
                    // From mW or normalized mW the log is scaled by 0.1; for example an output of
                    // 100 becomes log10(100) * 0.1 = 0.2.
                    function.function = new Multiplication(new Log10(function.function), new Scalar(0.1));
                    function.OutputUnit = Copy();
                }
                else
                {
                    throw new ConversionException("Illegal unit conversion to Unit_Y_Log");
                }
            }
        }

        public override int ToInt() { return 32781; }
        public override bool IsLinear() { return false; }

        public override Unit GetEquivalentLinearUnit()
        {
            return new Unit_No_Unit();
        }

        public override string ToString() { return "Log Units"; }
        public override string ToString_NoPrefix() { return "Log Units"; }
        public override string	ToString_Description() { return "Log Units"; }
    }
    /* 
    * This class represents raw counts from the instrument
    */
    public class Unit_Y_Counts : Unit_Y_AxisUnit
    { 
        public override Unit Copy() { return new Unit_Y_Counts(); }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override int ToInt() { return 32770; }

        public override string ToString() { return "Counts"; }
        public override string ToString_NoPrefix() { return "Counts"; }
        public override string ToString_Description() { return "Counts"; }
    }
    /* 
    * This class represents emitted intensity (distance-independent power)
    * @note: This is a fraction in the range (0.0, 1.0), where 1.0 indicates uncalibrated entire intensity.
    */
    public class Unit_Y_Intensity : Unit_Fraction
    {
        public override Unit Copy() { return new Unit_Y_Intensity(); }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override int ToInt() { return 32785; }

        public override double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            if (previousUnit == this.ToInt())
                return value;
            else if (previousUnit == 32782 || previousUnit == 32786) //Unit_Y_dB || Unit_Y_Log_Intensity
            {
                // dB and Log Intensity are both undone as log10, with no /10 factor; for example 2
                // becomes 100.
                return Math.Pow(10.0, value);
            }
            else if (previousUnit == 32775) //Unit_Y_Percent
            {
                // Percent maps to a fraction; for example 25 becomes 0.25.
                return value*0.01;
            }
            else
            {
                throw new ConversionException("Illegal unit conversion. Cannot convert value from " + Unit.Create(previousUnit).ToString() + " to '"
                    + this.ToString() + "'.");
            }
        }

        public override void ConvertFunctionTo(IFunction function)
        {
            int y = this.ToYAxisUnit();
            //Determine if this conversion is valid
            if (function.OutputUnit.ToInt() != y)
            {
                if (function.OutputUnit.ToInt() == 32782 || function.OutputUnit.ToInt() == 32786) //Unit_Y_dB || Unit_Y_Log_Intensity
                {
                    function.function = new Pow10(function.function);
                    function.OutputUnit = Copy();
                }
                else if (function.OutputUnit.ToInt() == 32775) //Unit_Y_Percent
                {
                    function.function = new Multiplication(function.function, new Scalar(0.01));
                    function.OutputUnit = this.Copy();
                }
                else
                {
                    throw new ConversionException("Illegal unit conversion. Cannot convert spectrum from "
                        + function.OutputUnit.ToString() + " to '"
                        + this.ToString() + "'.");
                }
            }
        }

        public override Unit GetEquivalentLogUnit()
        {
            return new Unit_Y_Log_Intensity();
        }

        public override string ToString() { return "Intensity"; }
        public override string ToString_NoPrefix() { return "Intensity"; }
        public override string ToString_Description() { return "Intensity"; }
    }
    /* 
    * This class represents emitted intensity (distance-independent power, calibrated)
    * @note: Range ie (0.0, CF) ie Maximum actually measurable intensity
    */
    public class Unit_Y_CalibratedIntensity : Unit_CalibratedFraction
    {
        public override Unit Copy() { return new Unit_Y_CalibratedIntensity(); }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override int ToInt() { return 32787; }

        public override Unit GetEquivalentLogUnit()
        {
            return new Unit_Y_Log_CalibratedIntensity();
        }

        public override string ToString() { return "Cal. Intensity"; }
        public override string ToString_NoPrefix() { return "Cal. Intensity"; }
        public override string ToString_Description() { return "Calibrated Intensity"; }
    }
    /* 
    * This class represents the logarithm (log10) of emitted intensity
    */
    public class Unit_Y_Log_Intensity : Unit_Fraction
    {
        public override Unit Copy() { return new Unit_Y_Log_Intensity(); }

        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override int ToInt() { return 32786; }

        public override double ConvertValueTo(double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
        {
            // dB (32782) and Log Intensity share one scale, so either passes through unchanged.
            if (previousUnit == 32782 || previousUnit == 32786) //Unit_Y_dB || Unit_Y_Log_Intensity
            {
                return value;
            }
            else if (previousUnit == 32785) //Unit_Y_Intensity
            {
                // Non-positive intensities map to 0.0, which equals log10(1); a zero or negative
                // input therefore reads the same as full intensity.
                if (value > 0.0)
                    return Math.Log10(value);
                else
                    return 0.0;
            }
            else if (previousUnit == 32775) //Unit_Y_Percent
            {
                // The percent is scaled to a fraction before the log; for example 50 % becomes
                // log10(0.5), about -0.301. The value > 0 guard is checked before that scaling.
                if (value > 0.0)
                    return Math.Log10(value * 0.01);
                else
                    return 0.0;
            }
            else
            {
                throw new ConversionException("Illegal unit conversion. Cannot convert value from " + Unit.Create(previousUnit).ToString() + " to '"
                    + this.ToString() + "'.");
            }
        }
        
        public override void ConvertFunctionTo(IFunction function)
        {
            //Determine if this conversion is valid
            if (function.OutputUnit.ToInt() != 32782 && function.OutputUnit.ToInt() != 32786)
            {
                if (function.OutputUnit.ToInt() == 32785)
                {
                    function.function = new Log10(function.function);
                    function.OutputUnit = Copy();
                }
                else if (function.OutputUnit.ToInt() == 32775) //Unit_Y_Percent
                {
                    // The 0.01 scale is applied inside Log10, so percent becomes a fraction first;
                    // for example 10 % becomes log10(0.1) = -1.
                    function.function = new Log10(new Multiplication(function.function, new Scalar(0.01)));
                    function.OutputUnit = Copy();
                }
                else //Error, exception thrown
                {
                    throw new ConversionException("Cannot convert a spectrum with y-axis unit: '" + function.OutputUnit.ToString() + "' to percent. ");
                }
            }
            else
            {
                // When the output is already dB or Log Intensity, only the output unit is
                // relabelled, so a dB function becomes Log Intensity with no change to its values.
                function.OutputUnit = Copy();
            }
        }

        public override bool IsLinear() { return false; }
        
        public override Unit GetEquivalentLinearUnit()
        {
            return new Unit_Y_Intensity();
        }

        public override string ToString() { return "Log. Intensity"; }
        public override string ToString_NoPrefix() { return "Log. Intensity"; }
        public override string ToString_Description() { return "Log. Intensity"; }
    }
    /* 
    * This class represents the logarithm (log10) of calibrated emitted intensity
    */
    public class Unit_Y_Log_CalibratedIntensity : Unit_CalibratedFraction
    {
        public override Unit Copy() { return new Unit_Y_Log_CalibratedIntensity(); }
        public override bool CanUseSIPrefix() { return false; }

        public override int PrefixOrder() { return 0; }

        public override int ToInt() { return 32788; }

        public override bool IsLinear() { return false; }
        
        public override Unit GetEquivalentLinearUnit()
        {
            return new Unit_Y_CalibratedIntensity();
        }

        public override string ToString() { return "Log. Intensity"; }
        public override string ToString_NoPrefix() { return "Log. Intensity"; }
        public override string ToString_Description() { return "Log. Intensity"; }
    }
    /* 
    * This class encompasses decibel units
    */
    public class Unit_Y_dB : Unit_Y_Log_Intensity
    {
        public override Unit Copy() { return new Unit_Y_dB(); }

        public override int ToInt() { return 32782; }

        public override String ToString() { return "dB"; }
        public override String ToString_NoPrefix() { return "dB"; }
        public override String ToString_Description() { return "Difference"; }
        public override bool IsLogPower() { return true; }
    }
}
