/*
 * A mutable struct pairing a double with its Unit, with static helpers that move a boxed value
 * between linear and logarithmic scale based on the unit's kind. Log power units are treated as
 * decibels, where the value is divided by 10 before exponentiation, and other non-linear units as
 * plain decades.
 */
using System;

namespace FTSCommon {
    public struct ValueWithUnit {
        public ValueWithUnit (double value, Unit unit)
        {
            this.m_unit = unit;
            this.m_value = value;
        }

        public double Value {
            get { return m_value; }
            set { m_value = value; }
        }

        public Unit Unit {
            get { return m_unit; }
            set { m_unit = value; }
        }
        
        /// <summary>
        /// The argument must be a boxed ValueWithUnit, or the cast throws InvalidCastException. For
        /// example, 20 in a log power unit gives 10^2 = 100, 2 in another non-linear unit gives
        /// 100, and a linear value is returned unchanged.
        /// </summary>
        public static double GetLinearEquivalentValue(ValueType boxedValue)
        {
            var converter = new UnitConversions();
            var valueWithUnit = (ValueWithUnit)boxedValue;
            if (valueWithUnit.m_unit.IsLogPower()) {
                double valueInDB = valueWithUnit.m_value;
                double valueInLinearUnit = Math.Pow (10.0, valueInDB * 0.1);
                return valueInLinearUnit;
            }
            else if (false == valueWithUnit.m_unit.IsLinear()) {
                double valueInLinearUnit = Math.Pow (10.0, valueWithUnit.m_value);
                return valueInLinearUnit;
            }
            return valueWithUnit.m_value;
        }

        /// <summary>
        /// Non-linear values are returned unchanged. Linear power becomes 10·log10, so 100 gives
        /// 20, and values at or below zero give -150. Other linear values take a plain log10, which
        /// Math.Log10 makes -infinity at zero and NaN below zero.
        /// </summary>
        public static double GetLogEquivalentValue(ValueType boxedValue)
        {
            var converter = new UnitConversions();
            var valueWithUnit = (ValueWithUnit)boxedValue;
            if (false == valueWithUnit.m_unit.IsLinear()) {
                return valueWithUnit.m_value;
            }
            else if ( valueWithUnit.m_unit.IsLinearPower()) {
                double ret;
                double valueInLinearUnit = valueWithUnit.m_value;
                if (valueInLinearUnit <= 0.0) {
                    ret = -150.0;
                }
                else {
                    ret = Math.Log10 (valueInLinearUnit) * 10.0;
                }
                return ret;
            }
            double valueInLogUnit = Math.Log10 (valueWithUnit.m_value);
            return valueInLogUnit;
        }
        
        
        private double m_value;
        private Unit m_unit;
    }
}
