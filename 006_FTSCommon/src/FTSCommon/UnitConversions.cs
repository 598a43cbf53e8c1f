/*
 * Maps a y-axis unit to its linear, logarithmic, normalized or non-normalized counterpart by
 * comparing its integer code against fixed pairs. GetEquivalentUnit chains two of these mappings
 * to reach a requested scaling and power mode. A unit with no pair is returned through Copy.
 */
namespace FTSCommon
{
    public class UnitConversions
    {
        public UnitConversions() { }


        public Unit GetLinearEquivalent(Unit oldUnit)
        {
            // Five log units have linear pairs: for example, Y_dBm gives Unit_Y_mW, and
            // Y_Log_Unknown gives Unit_No_Unit.
            if (oldUnit.ToInt() == Unit.Y_dBm) return new Unit_Y_mW();
            else if (oldUnit.ToInt() == Unit.Y_dBm_norm) return new Unit_Y_mW_norm();
            else if (oldUnit.ToInt() == Unit.Y_Log) return new Unit_Y_Intensity();
            else if (oldUnit.ToInt() == Unit.Y_Log_CalibratedIntensity) return new Unit_Y_CalibratedIntensity();
            else if (oldUnit.ToInt() == Unit.Y_Log_Unknown) return new Unit_No_Unit();
            return oldUnit.Copy();
        }

        public Unit GetLogarithmicEquivalent(Unit oldUnit)
        {
            // After the four named pairs, any other linear unit becomes the generic Unit_Y_Log, so
            // only units that are not linear fall through to Copy.
            if (oldUnit.ToInt() == Unit.Y_mW) return new Unit_Y_dBm();
            else if (oldUnit.ToInt() == Unit.Y_mW_norm) return new Unit_Y_dBm_norm();
            else if (oldUnit.ToInt() == Unit.Y_Intensity) return new Unit_Y_Log_Intensity();
            else if (oldUnit.ToInt() == Unit.Y_CalibratedIntensity) return new Unit_Y_Log_CalibratedIntensity();
            else if (oldUnit.IsLinear()) return new Unit_Y_Log();

            return oldUnit.Copy();
        }


        public Unit GetNormalizedEquivalent(Unit oldUnit)
        {
            if (oldUnit.ToInt() == Unit.Y_mW) return new Unit_Y_mW_norm();
            else if (oldUnit.ToInt() == Unit.Y_dBm) return new Unit_Y_dBm_norm();
            return oldUnit.Copy();
        }


        public Unit GetNonNormalizedEquivalent(Unit oldUnit)
        {
            if (oldUnit.ToInt() == Unit.Y_dBm_norm) return new Unit_Y_dBm();
            else if (oldUnit.ToInt() == Unit.Y_mW_norm) return new Unit_Y_mW();
            return oldUnit.Copy();
        }


        /// <summary>
        /// Scaling is applied first, then power mode. For example, Y_dBm with LINEAR and a
        /// non-absolute mode becomes mW, then mW_norm. Any scaling other than LINEAR is treated as
        /// logarithmic, and any mode other than ABSOLUTE_POWER as normalized.
        /// </summary>
        public Unit GetEquivalentUnit(Unit oldUnit, AXIS_SCALING scaling, AXIS_POWER_MODE powerMode)
        {
            Unit linLogEquivalent;
            if (AXIS_SCALING.LINEAR == scaling)
            {
                linLogEquivalent = GetLinearEquivalent(oldUnit);
            }
            else
            {
                linLogEquivalent = GetLogarithmicEquivalent(oldUnit);
            }

            if (AXIS_POWER_MODE.ABSOLUTE_POWER == powerMode)
            {
                return GetNonNormalizedEquivalent(linLogEquivalent);
            }
            else
            {
                return GetNormalizedEquivalent(linLogEquivalent);
            }
        }
    }
}
