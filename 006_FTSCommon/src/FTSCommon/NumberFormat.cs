/*
 * Turns float and double values into text, either as one string or as a value and unit label pair.
 * Units that allow SI prefixes are rescaled to a prefix order from
 * UserSettings.GetSuitablePrefixOrder and printed with a decimal count that keeps about three
 * significant digits; other units use fixed or exponential notation chosen by magnitude. All
 * number output uses the invariant culture, so the decimal separator is always a period.
 */
using System;
using System.Globalization;
using System.Linq;

namespace FTSCommon
{
    public static class NumberFormat
    {
        #region Public Entry Points

        public static string FormatValue_WithoutUnit( float value, uint significantFigures )
        {
            string itemString;
            // Below 1e-9 counts as zero and prints with two decimals, e.g. "0.00".
            if( Math.Abs( value ) < DEFAULT_MAX_ABS_ZERO_VALUE )
            {
                itemString = String.Format( "F{0:D0}", 2 );
            }
            else if( Math.Abs( value ) <= ( 100.0f * 1000.0f )
                && Math.Abs( value ) >= 0.001d )
            {
                // Fixed notation between 0.001 and 100000; with 4 significant figures, 12.3456
                // gets 2 decimals and prints "12.35".
                itemString = String.Format( "F{0:D0}", GetNumberOfDecimalsToPrint( value, (int)significantFigures ) );
            }
            else
            {
                // Outside that range, exponent form with four decimals, e.g. 0.0005 prints
                // "5.0000E-004".
                itemString = "E4";
            }

            return value.ToString( itemString, NumberFormatInfo.InvariantInfo );
        }

        public static string FormatValue( float value, Unit unit, uint significantFigures )
        {
            return Format( value, unit, significantFigures ).ToString();
        }

        public static string FormatValue( float value, Unit unit )
        {
            return Format( value, unit ).ToString();
        }

        public static string FormatValue( float value, uint unit, uint significantFigures )
        {
            return Format( value, Unit.Create( (int)unit ), significantFigures ).ToString();
        }

        public static string FormatValue( float value, uint unit )
        {
            return Format( value, Unit.Create( (int)unit ) ).ToString();
        }

        /// <summary>
        /// Uses one prefix for the whole array, chosen from the largest value, so labels line up.
        /// Throws when the array is empty. Values that scale to 0 print with the default zero
        /// decimal count.
        /// </summary>
        public static string[,] FormatValues_SeparateUnit( double[] values, Unit unit )
        {
            // The maximum is taken on signed values, so a large negative entry does not drive the
            // prefix choice.
            double maxItem = values[ 0 ];
            for( int i = 1; i < values.Length; i++ )
            {
                maxItem = Math.Max( maxItem, values[ i ] );
            }

            int prefixOrder = UserSettings.GetSuitablePrefixOrder( maxItem, unit.PrefixOrder() );

            string[,] toLabel = new string[values.Length, 2];
            for( int i = 0; i < values.Length; i++ )
            {
                // A prefix-order difference of 3 multiplies by 1000, expressing the value in the
                // chosen prefix.
                float scaledValue = (float)( Math.Pow( 10.0, unit.PrefixOrder() - prefixOrder ) * (float)values[ i ] );

                int significantFigures;
                // About three significant digits: 4.7 gets 2 decimals, 0.047 gets 4, and 100 or
                // more gets none.
                if( Math.Abs( scaledValue ) >= 100 )
                {
                    significantFigures = 0;
                }
                else if( Math.Abs( scaledValue ) < Single.Epsilon )
                {
                    // Exact zero after scaling avoids Log10 of 0 and prints with two decimals.
                    significantFigures = DEFAULT_NUM_OF_SIGNIFICANT_DIGITS - 1;
                }
                else
                {
                    significantFigures = 2 - (int)Math.Floor( Math.Log10( Math.Abs( scaledValue ) ) );
                }

                string[] theseLabels = Format( scaledValue, unit, prefixOrder, significantFigures ).ToArray();

                toLabel[ i, 0 ] = theseLabels[ 0 ];
                toLabel[ i, 1 ] = theseLabels[ 1 ];
            }

            return toLabel;
        }


        public static string[] FormatValue_SeparateUnit( float value, Unit unit, uint significantFigures )
        {
            return Format( value, unit, significantFigures ).ToArray();
        }

        public static string[] FormatValue_SeparateUnit( float value, Unit unit )
        {
            return Format( value, unit ).ToArray();
        }

        public static string[] FormatValue_SeparateUnit( float value, uint unit )
        {
            return Format( value, Unit.Create( (int)unit ) ).ToArray();
        }

        public static string FormatGainLevel( double level )
        {
            // One decimal with a period separator: 3 prints "3.0".
            return level.ToString( "F1", CultureInfo.InvariantCulture );
        }

        public static uint GetDecimalsToDisplay_Range( float range )
        {
            int nDecimals;
            // Same rule as the label code: 5 gives 2 decimals, 0.05 gives 4, and 100 or more gives
            // 0.
            if( Math.Abs( range ) >= 100 )
            {
                nDecimals = 0;
            }
            else
            {
                nDecimals = 2 - (int)Math.Floor( Math.Log10( Math.Abs( range ) ) );
            }

            return (uint)( nDecimals );
        }

        #endregion

        #region FormattedValue class
        /// <summary>
        /// Keeps the number and unit apart so callers can join them with a space or place them in
        /// separate cells.
        /// </summary>
        private class FormattedValue
        {
            public string value;
            public string unit;

            public FormattedValue( string val, string u )
            {
                value = val;
                unit = u;
            }

            /// <summary>
            /// Declared without override, so this join is used only when called on a FormattedValue
            /// reference, as the FormatValue overloads do.
            /// </summary>
            public string ToString()
            {
                return value + " " + unit;
            }

            public string[] ToArray()
            {
                string[] strings = { value, unit };
                return strings;
            }
        }
        #endregion
        #region Formatting methods

        private static FormattedValue Format( float scaledValue, Unit unit, int prefixOrder, int nDecimals )
        {
            string itemString;
            // Up to 10000 prints fixed with nDecimals; larger values switch to general format,
            // where the count means significant digits.
            if( Math.Abs( scaledValue ) <= ( 100.0f * 100.0f ) )
            {
                itemString = String.Format( "F{0:D0}", nDecimals );
            }
            else
            {
                itemString = String.Format( "G{0:D0}", nDecimals );
            }

            // The label is rebuilt from the new prefix plus the unit's prefix-free name.
            return new FormattedValue( scaledValue.ToString( itemString, NumberFormatInfo.InvariantInfo ),
                Unit.GetSIPrefix( prefixOrder ) + unit.ToString_NoPrefix() );
        }

        private static FormattedValue Format( float value, Unit unit, uint significantFigures )
        {
            if( unit.CanUseSIPrefix() )
            {
                // Prefixable units treat only exact zero or subnormal values as zero, since tiny
                // values can still be shown with a small prefix; other units use the 1e-9 cutoff.
                if( Math.Abs( value ) < Single.Epsilon )
                {
                    return FormatZero( unit, (int)significantFigures );
                }
                else
                {
                    return FormatWithPrefix( value, unit, (int)significantFigures );
                }
            }
            else
            {
                if( Math.Abs( value ) < DEFAULT_MAX_ABS_ZERO_VALUE )
                {
                    return FormatZero( unit, (int)significantFigures );
                }
                else
                {
                    return new FormattedValue( FormatValue_WithoutUnit( value, significantFigures ), unit.ToString() );
                }
            }
        }

        private static FormattedValue Format( float value, Unit unit )
        {
            if( unit.CanUseSIPrefix() )
            {
                if( Math.Abs( value ) < Single.Epsilon )
                {
                    return FormatZero( unit );
                }
                else
                {
                    return FormatWithPrefix( value, unit );
                }
            }
            else
            {
                if( Math.Abs( value ) < DEFAULT_MAX_ABS_ZERO_VALUE )
                {
                    return FormatZero( unit );
                }
                else
                {
                    int numDigitsAfterDecimal;

                    // For 12.34 the log is 1.09, giving 1 decimal and ceil(1.09) + 1 = 3
                    // significant figures, which FormatValue_WithoutUnit prints as "12.3".
                    double doubleDigits = Math.Log10( Math.Abs( value ) );

                    if( Math.Abs( value ) < 100 )
                    {
                        numDigitsAfterDecimal = 2 - (int)Math.Floor( doubleDigits );
                    }
                    else
                    {
                        numDigitsAfterDecimal = 0;
                    }

                    int significantFigures = (int)Math.Ceiling( doubleDigits ) + numDigitsAfterDecimal;
                    return new FormattedValue( FormatValue_WithoutUnit( value, (uint)significantFigures ), unit.ToString() );
                }
            }
        }

        private static FormattedValue FormatWithPrefix( float value, Unit unit )
        {
            int newPrefixOrder = UserSettings.GetSuitablePrefixOrder( value, unit.PrefixOrder() );
            if( UnitProperties.IsTemporalUnit( unit ) )
            {
                // Time units never get a prefix order above 0.
                newPrefixOrder = Math.Min( 0, newPrefixOrder );
            }

            float scaledValue = (float)( Math.Pow( 10.0, unit.PrefixOrder() - newPrefixOrder ) * value );

            int numDigitsAfterDecimal;

            // Same three-digit rule: 0.5 gets 3 decimals and prints "0.500", while 250 gets none.
            if( Math.Abs(scaledValue) >= 100 )
            {
                numDigitsAfterDecimal = 0;
            }
            else
            {
                numDigitsAfterDecimal = 2 - (int)Math.Floor( Math.Log10( Math.Abs( scaledValue ) ) );
            }

            return Format(scaledValue, unit, newPrefixOrder, numDigitsAfterDecimal);
        }

        // Prefix depends on the sensitivity of the number
        private static FormattedValue FormatWithPrefix( float value, Unit unit, int significantFigures )
        {
            int prefixOrder = UserSettings.GetSuitablePrefixOrder( value, unit.PrefixOrder() );

            float scaledValue = (float)( Math.Pow( 10.0, unit.PrefixOrder() - prefixOrder ) * value );


            // Figure out how many digits after the decimal point we want to print

            // Count how many HIGH significance digits we want before the decimal
            // Note: this will not work well for values which are from 0 to 1
            int highDigits = (int)Math.Floor( Math.Log10( Math.Abs( scaledValue ) ) ) + 1;
            int lowDigits = 0;

            // Count the number of digits after the decimal.
            if( highDigits > significantFigures )
            {
                lowDigits = 0;
                // Need to also actually reduce this number by rounding
                double scale = Math.Pow( 10.0, highDigits - significantFigures );
                // With more integer digits than requested, 12345 at 3 figures uses scale 100,
                // floors to 12300 and prints with no decimals.
                scaledValue = (float)( Math.Floor( scaledValue / scale ) * scale );
            }
            else
            {
                // Otherwise 1.234 at 3 figures gets floor(3 - 0.09) = 2 decimals and prints
                // "1.23".
                lowDigits = Math.Max(0, (int)Math.Floor(significantFigures - Math.Log10(Math.Abs(scaledValue))));
            }

            return Format( scaledValue, unit, prefixOrder, lowDigits );
        }

        private static FormattedValue FormatZero( Unit unit, int significantFigures )
        {
            // The default of 3 gives "0.00"; the label is the unit's full string with its own
            // prefix, not a rescaled one.
            string itemString = String.Format( "F{0:D0}", significantFigures - 1 );
            float zeroValue = 0.0f;
            return new FormattedValue( zeroValue.ToString( itemString, NumberFormatInfo.InvariantInfo ),
                unit.ToString() );
        }

        private static FormattedValue FormatZero( Unit unit )
        {
            return FormatZero( unit, DEFAULT_NUM_OF_SIGNIFICANT_DIGITS );
        }

        private static bool IsZero( float value )
        {
            return ( Math.Abs( value ) < DEFAULT_MAX_ABS_ZERO_VALUE );
        }

        private static float ScaleValueToNewPrefixOrder( float value, Unit unit, int newPrefixOrder )
        {
            float scaledValue = (float)( Math.Pow( 10.0, unit.PrefixOrder() - newPrefixOrder ) * value );
            return scaledValue;
        }

        private static bool IsOutOfPrefixRange( float value )
        {
            return ( Math.Abs( value ) > DEFAULT_MAX_ABS_VALUE_IN_SI_PREFIX_RANGE );
        }

        static int GetNumberOfDecimalsToPrint( float value, int significantFigures )
        {
            // For 0.0123 at 3 figures, highDigits is -1 and the decimals are floor(3 + 1.91) = 4,
            // printing "0.0123".
            int highDigits = (int)Math.Floor( Math.Log10( Math.Abs( value ) ) ) + 1;

            if( highDigits <= significantFigures )
            {
                return Math.Max( 0, (int)( Math.Floor( significantFigures - Math.Log10( Math.Abs( value ) ) ) ) );
            }
            else
            {
                // When there are more integer digits than figures, no decimals are printed; the
                // integer part itself is not shortened.
                return 0;
            }
        }

        #endregion

        #region Constants
        const int DEFAULT_NUM_OF_SIGNIFICANT_DIGITS = 3;
        const float DEFAULT_MAX_ABS_VALUE_IN_SI_PREFIX_RANGE = 10000;
        /// <summary>
        /// Cutoff below which non-prefix values print as zero.
        /// </summary>
        const float DEFAULT_MAX_ABS_ZERO_VALUE = 1.0E-9f;
        #endregion
    }
}
