/*
 * Wraps unmanaged float or double arrays as data sets; the two classes match apart from element
 * type and the native entry points (suffix _f or _d). Each keeps the caller's pointer and length
 * as given, so the array memory must stay valid for the object's life. GetIndexAtValue checks the
 * range in managed code before handing the pointer to the native search.
 */
using System.Runtime.InteropServices;

namespace DortaTo
{
    // The rest of the array data sets: the values are ascending, so the last sample is the maximum.
    // Interpolation and the index search are done by RendarexC.dll.
    public sealed unsafe partial class DataSet_FloatArray
    {
        public DataSet_FloatArray(float* values, uint length)
        {
            Values = values;
            m_length = length;
        }
        public sealed override double GetAt(uint idx)
        {
            // idx is applied straight to the pointer, so callers keep it below m_length.
            return Values[idx];
        }
        public sealed override double GetIndexAtValue(double x)
        {
            // Inclusive range check on the first and last sample: for values {1, 2, 4}, x = 4
            // passes and 4.5 throws; an empty set always throws.
            if (m_length == 0 || x < Values[0] || x > Values[m_length - 1])
            {
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}, which is outside the data set in DataSet_FloatArray::GetIndexAtValue", x));
            }
            return P_TryGetIndexAtValue_c(x, Values, m_length);
        }
        public sealed override double GetMaxValue()
        {
            // Needed because m_length is unsigned: with 0, m_length - 1 would wrap to 4294967295.
            if (m_length == 0)
                return 0;
            else
                return Values[m_length - 1];
        }

        [System.Security.SuppressUnmanagedCodeSecurity]
        [DllImport("RendarexC.dll", EntryPoint = "P_GetAt_f")]
        extern private static double P_GetAt_c(double idx, float* values, uint length);
        /// <summary>
        /// EntryPoint picks the float version; the double class binds the same managed name to the
        /// _d export.
        /// </summary>
        [System.Security.SuppressUnmanagedCodeSecurity]
        [DllImport("RendarexC.dll", EntryPoint = "P_TryGetIndexAtValue_f")]
        extern private static double P_TryGetIndexAtValue_c(double x, float* values, uint length);
    }

    public sealed unsafe partial class DataSet_DoubleArray
    {
        public DataSet_DoubleArray(double* values, uint length)
        {
            Values = values;
            m_length = length;
        }
        public sealed override double GetAt(uint idx)
        {
            return Values[idx];
        }
        public sealed override double GetIndexAtValue(double x)
        {
            // Same inclusive range check as the float class.
            if (m_length == 0 || x < Values[0] || x > Values[m_length - 1])
            {
                throw new System.ArgumentOutOfRangeException(string.Format("An attempt was made to get the index of value: {0:F}, which is outside the data set in DataSet_DoubleArray::GetIndexAtValue", x));
            }
            return P_TryGetIndexAtValue_c(x, Values, m_length);
        }
        public sealed override double GetMaxValue()
        {
            if (m_length == 0)
                return 0;
            else
                return Values[m_length - 1];
        }

        [System.Security.SuppressUnmanagedCodeSecurity]
        [DllImport("RendarexC.dll", EntryPoint = "P_GetAt_d")]
        extern private static double P_GetAt_c(double idx, double* values, uint length);
        [System.Security.SuppressUnmanagedCodeSecurity]
        [DllImport("RendarexC.dll", EntryPoint = "P_TryGetIndexAtValue_d")]
        extern private static double P_TryGetIndexAtValue_c(double x, double* values, uint length);
    }
}
