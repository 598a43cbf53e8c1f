/*
 * Small generic helpers for swapping and ordering two values, plus UnitProperties. UnitProperties
 * classifies units, given either as a Unit object or as an integer code, by their runtime type or
 * by the code they return. The uint and Unit overloads of IsLegalSpectrumYaxisUnit and
 * IsNormalizedUnit accept the same code lists.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using TLSUtils = FTSCommon;

namespace FTSCommon
{
    public class Swap
    {
        public static void Values<T>(ref T val1, ref T val2)
        {
            T temp = val1;
            val1 = val2;
            val2 = temp;
        }
    }

    public class MinMax
    {
        /// <summary>
        /// Swaps only when minValue compares greater, so equal values stay as they are.
        /// </summary>
        public static void Order<T>(ref T minValue, ref T maxValue) where T : IComparable
        {
            if (minValue.CompareTo(maxValue) > 0)
            {
                Swap.Values<T>(ref minValue, ref maxValue);
            }
        }
    }

    public class UnitProperties
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsLegalSpectrumXaxisUnit(uint unit)
        {
            // The code is first turned into a Unit and then judged by its type, so it gives the
            // same result as the Unit overload.
            Unit converted = Unit.Create((int)unit);

            return ((object)(converted as Unit_Spectrum_XAxisUnit) != null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsLegalSpectrumXaxisUnit(Unit unit)
        {
            return ((object)(unit as Unit_Spectrum_XAxisUnit) != null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsLegalSpectrumYaxisUnit(uint unit)
        {
            // Exactly eight y-axis codes are legal for a spectrum; any other code returns false.
            switch (unit)
            {
                case (uint)eYInternal.Y_normalized:
                case (uint)eYInternal.Y_normalized0100:
                case (uint)eYInternal.YM_dBm:
                case (uint)eYInternal.YM_lin:
                case (uint)eYInternal.YM_dBm_RMS:			// Always used to indicate the amplitude of the 0 Hz frequency of spectrum vs. power modulation signal
                case (uint)eYInternal.YM_lin_RMS:			// Always used to indicate the amplitude of the 0 Hz frequency of spectrum vs. power modulation signal
                case (uint)eYInternal.YM_RIN_RMS:
                case (uint)eYInternal.YM_RIN_dBm_RMS:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsLegalSpectrumYaxisUnit(Unit unit)
        {
            uint converted = (uint)unit.ToInt();

            switch (converted)
            {
                case (uint)eYInternal.Y_normalized:
                case (uint)eYInternal.Y_normalized0100:
                case (uint)eYInternal.YM_dBm:
                case (uint)eYInternal.YM_lin:
                case (uint)eYInternal.YM_dBm_RMS:			// Always used to indicate the amplitude of the 0 Hz frequency of spectrum vs. power modulation signal
                case (uint)eYInternal.YM_lin_RMS:			// Always used to indicate the amplitude of the 0 Hz frequency of spectrum vs. power modulation signal
                case (uint)eYInternal.YM_RIN_RMS:
                case (uint)eYInternal.YM_RIN_dBm_RMS:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsLogUnit(Unit unit)
        {
            // Any unit that reports itself as not linear counts as logarithmic.
            return (!unit.IsLinear());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsPowerUnit(Unit unit)
        {
            return ((object)(unit as Unit_Power) != null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsTemporalUnit(Unit unit)
        {
            return ((object)(unit as Unit_Time) != null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCalibratedUnit(Unit unit)
        {
            // Power units are calibrated, and so are the two RIN codes, which are not Unit_Power
            // types.
            return ((object)(unit as Unit_Power) != null)
            || (unit.ToInt() == (int)eYInternal.YM_RIN_dBm_RMS) || (unit.ToInt() == (int)eYInternal.YM_RIN_RMS);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsNormalizedUnit(uint unit)
        {
            return ((unit == (uint)eYInternal.Y_normalized) || (unit == (uint)eYInternal.Y_normalized0100));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsNormalizedUnit(Unit unit)
        {
            uint xUnit = (uint)unit.ToInt();

            return (xUnit == (uint)eYInternal.Y_normalized) || (xUnit == (uint)eYInternal.Y_normalized0100);
        }
    }
}
