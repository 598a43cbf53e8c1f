/*
 * Maps between positions along a data axis and the x values stored there through the DataSet base:
 * two implementations wrap raw float or double buffers and pass pointer and length to helper
 * routines, one treats each index as its own value, and one spaces values evenly between two
 * bounds. GetAt turns a fractional index into a value; GetIndexAtValue turns a value back into a
 * fractional index and throws when it is out of range, while TryGetIndexAtValue clamps instead.
 * IncrementalMeanAndVariance keeps a running mean and sample variance without storing the values.
 */
using System.Runtime.InteropServices;

namespace DortaTo
{
    public abstract class DataSet
    {
        /// <summary>
        /// Number of entries, giving the index range 0 to length - 1.
        /// </summary>
        protected uint m_length;

        public abstract double GetAt(double idx);
        public abstract double GetAt(uint idx);
        public abstract double GetIndexAtValue(double x);
        public abstract double TryGetIndexAtValue(double x);
        public abstract double GetMinValue();
        public abstract double GetMaxValue();
        public virtual uint Length()
        {
            return m_length;
        }
    }

    public sealed unsafe partial class DataSet_FloatArray : DataSet
    {
        /// <summary>
        /// Unmanaged buffer; GetMinValue reads element 0 directly, so it must point at m_length
        /// floats whenever the length is nonzero.
        /// </summary>
        private float* Values;
        public sealed override double GetAt(double idx)
        {
            return P_GetAt_c(idx, Values, m_length);
        }
        public sealed override double TryGetIndexAtValue(double x)
        {
            return P_TryGetIndexAtValue_c(x, Values, m_length);
        }
        public sealed override double GetMinValue()
        {
            // An empty set reports 0; otherwise the first stored value is taken as the minimum.
            if (m_length == 0)
                return 0;
            else
                return Values[0];
        }
    }

    public sealed unsafe partial class DataSet_DoubleArray : DataSet
    {
        /// <summary>
        /// Same contract as the float version, with double entries.
        /// </summary>
        private double* Values;
        public sealed override double GetAt(double idx)
        {
            return P_GetAt_c(idx, Values, m_length);
        }
        public sealed override double TryGetIndexAtValue(double x)
        {

            return P_TryGetIndexAtValue_c(x, Values, m_length);
        }
        public sealed override double GetMinValue()
        {
            if (m_length == 0)
                return 0;
            else
                return Values[0];
        }
    }

    public class DataSet_Index : DataSet
    {
        public DataSet_Index(uint length)
        {
            m_length = length;
        }
        /// <summary>
        /// The value at an index is the index itself, with no bounds check; only an empty set maps
        /// every index to 0.
        /// </summary>
        public override double GetAt(double idx)
        {
            if (m_length > 0)
                return idx;
            else
                return 0;
        }
        public override double GetAt(uint idx)
        {
            return GetAt((double)idx);
        }
        public override double GetIndexAtValue(double x)
        {
            // Strict inverse: with length 5, values 0 to 4 return themselves and anything outside
            // throws ArgumentOutOfRangeException.
            if (x < 0)
            {
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}. But the smallest value is 0 in DataSet_Index::GetIndexAtValue", x));
            }
            double m_x = m_length - 1;
            if (x > m_x)
            {
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}. But the largest value is {1:F} in DataSet_Index::GetIndexAtValue", x, m_x));
            }
            return x;
        }
        /// <summary>
        /// Clamps instead of throwing: with length 5, -2 gives 0, 7 gives 4 and 2.5 stays 2.5.
        /// </summary>
        public override double TryGetIndexAtValue(double x)
        {
            if (x < 0)
            {
                return 0;
            }
            double m_x = m_length - 1;
            if (x >= m_x)
            {
                return m_x;
            }
            return x;
        }
        public override double GetMinValue()
        {
            return 0;
        }
        public override double GetMaxValue()
        {
            return m_length - 1;
        }
    }
    /// <summary>
    /// Evenly spaced values from xMin at index 0 to xMax at index length - 1.
    /// </summary>
    public class DataSet_MinMax : DataSet
    {
        private double xMin, xMax;
        public DataSet_MinMax(double xMin, double xMax, uint length)
        {
            this.xMin = xMin;
            this.xMax = xMax;
            m_length = length;
        }
        public override double GetAt(double idx)
        {
            double x0 = this.xMin;
            // Linear interpolation: xMin 2, xMax 12 and length 6 give a step of 2, so index 3
            // gives 8.
            return (this.xMax - x0) * idx / (m_length - 1) + x0;
        }
        public override double GetAt(uint idx)
        {
            return GetAt((double)idx);
        }
        public override double GetIndexAtValue(double x)
        {
            double x0 = this.xMin;
            if (x < x0)
            {
                // Values up to 0.01 outside the range snap to the end index; this tolerance is
                // absolute, not scaled to the spacing.
                if (x0 - x < 0.01)
                {
                    return 0;
                }
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}. But the smallest value is {1:F} in DataSet_MinMax::GetIndexAtXValue", x, x0));
            }
            double x1 = this.xMax;
            if (x > x1)
            {
                if (x - x1 < 0.01)
                {
                    return m_length - 1;
                }
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}. But the largest value is {1:F} in DataSet_MinMax::GetIndexAtXValue", x, x1));
            }
            // With xMin 2, xMax 12 and length 6, x = 7 gives 5 * 5 / 10 = 2.5.
            return (m_length - 1) * (x - x0) / (x1 - x0);

        }
        /// <summary>
        /// Same mapping with no tolerance and no exception: anything below xMin gives 0 and
        /// anything above xMax gives length - 1.
        /// </summary>
        public override double TryGetIndexAtValue(double x)
        {
            double x0 = this.xMin;
            if (x < x0)
            {
                return 0;
            }
            double x1 = this.xMax;
            if (x > x1)
            {
                return m_length - 1;
            }
            return (m_length - 1) * (x - x0) / (x1 - x0);
        }
        public override double GetMinValue()
        {
            return xMin;
        }
        public override double GetMaxValue()
        {
            return xMax;
        }
    }

    /// <summary>
    /// Running mean and sample variance updated one value at a time in Welford-style form, so no
    /// values are kept.
    /// </summary>
    public class IncrementalMeanAndVariance
    {
        private double m_mean;
        /// <summary>
        /// Sum of squared deviations from the running mean, not yet divided.
        /// </summary>
        private double m_variance;
        /// <summary>
        /// Count of accepted values as a double for the division; m_NumberInt holds the same count
        /// as an integer.
        /// </summary>
        private double m_Number;
        private uint m_NumberInt;
        /// <summary>
        /// Counts every call, including rejected values.
        /// </summary>
        private uint m_updateNum;

        public IncrementalMeanAndVariance()
        {
            this.m_mean = 0;
            this.m_variance = 0;
            this.m_Number = 0;
            this.m_NumberInt = 0;
        }
        public void UpdateMeanAndVariance(double newValue)
        {
            // Counted before validation, so UpdateNum minus Length is the number of rejected
            // values.
            ++m_updateNum;
            if (IsValidValue(newValue))
            {
                double num = this.m_Number + 1;
                this.m_Number = num;
                ++this.m_NumberInt;
                double num2 = newValue - this.m_mean;
                double mean = this.m_mean + num2 / num;
                this.m_mean = mean;
                // Uses the deviation from both the old and the new mean: values 2 then 4 leave
                // mean 3 and m_variance 0 + (4 - 3) * 2 = 2.
                this.m_variance += (newValue - mean) * num2;
            }

        }
        public uint Length()
        {
            return this.m_NumberInt;
        }
        public uint UpdateNum()
        {
            return this.m_updateNum;
        }
        public double GetMean()
        {
            return this.m_mean;
        }
        public double GetVariance()
        {
            double num = this.m_Number;
            // Fewer than two accepted values give 0; otherwise the sum is divided by n - 1, so 2
            // and 4 give 2.
            if (num <= 1.0)
            {
                return 0;
            }
            return this.m_variance / (num - 1.0);
        }
        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsValidValue(double val)
        {
            // NaN and plus or minus infinity are rejected so one such sample cannot turn the mean
            // into NaN or infinity.
            return !double.IsInfinity(val) && !double.IsNaN(val);
        }
    }

}
