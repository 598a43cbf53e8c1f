using System;
using System.Runtime.InteropServices;

namespace FTSCommon
{
    /// <summary>
    /// Allocation of spectrum_t records and their arrays on the process heap. Every array gets a
    /// debug marker (DebugTail, ASCII) written just past its capacity, so a write beyond the end
    /// can be found later.
    /// </summary>
    internal unsafe partial class SpectrumManagement
    {
        public const string DebugTail = "SpectrumEnd";

        public static spectrum_t* AllocateOneSpectrum(UInt32 size, bool addX)
        {
            spectrum_t* data = (spectrum_t*)Module1.calloc(1, (uint)sizeof(spectrum_t));
            data->I = AllocateArray(size, ref nCallsAllocateI);
            data->capacityI = size;
            data->length = size;
            data->xValueFormat = (int)ValueFormat.VALUE_FORMAT_MIN_MAX;
            data->phiValueFormat = (int)ValueFormat.VALUE_FORMAT_NULL;
            data->type = (int)SpectrumType.TYPE_EMISSION;
            if (addX)
            {
                AddXArrayToSpectrum(data);
            }
            return data;
        }

        internal static void AllocateP(spectrum_t* data, UInt32 size)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::AllocateP");
            if (null != data->phi && data->capacityPhi >= size) return;
            FreeArray(ref data->phi, ref nCallsFreeP);
            data->phi = AllocateArray(size, ref nCallsAllocateP);
            data->capacityPhi = size;
            data->phiValueFormat = (int)ValueFormat.VALUE_FORMAT_ARRAY;
        }

        /// <summary>
        /// Gives the spectrum an x array of at least its length. A new array is filled with the
        /// linear x axis (XMin to XMax); one that is too small is replaced by a new one.
        /// </summary>
        public static void AddXArrayToSpectrum(spectrum_t* data)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::AddXArrayToSpectrum");
            if (null == data->X || data->capacityX < data->length)
            {
                FreeArray(ref data->X, ref nCallsFreeX);
                data->X = AllocateArray(data->length, ref nCallsAllocateX);
                data->capacityX = data->length;
                data->xValueFormat = (int)ValueFormat.VALUE_FORMAT_MIN_MAX;
            }
            if ((int)ValueFormat.VALUE_FORMAT_ARRAY != data->xValueFormat)
            {
                for (uint i = 0; i < data->length; i++)
                {
                    data->X[i] = (float)GetXAt(data, (double)i);
                }
                data->xValueFormat = (int)ValueFormat.VALUE_FORMAT_ARRAY;
            }
        }

        public static void DeleteSpectrum(spectrum_t* data)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::DeleteSpectrum");
            FreeArray(ref data->I, ref nCallsFreeI);
            FreeArray(ref data->X, ref nCallsFreeX);
            FreeArray(ref data->phi, ref nCallsFreeP);
            Module1.free(data);
        }

        /// <summary>
        /// Sets the length, growing the intensity (and an existing phase) array when needed; with
        /// addX the x array is grown too. An x array is otherwise left as it is.
        /// </summary>
        public static void ResizeSpectrum(spectrum_t* data, UInt32 length, bool addX)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::ResizeSpectrum");
            if (data->capacityI < length)
            {
                FreeArray(ref data->I, ref nCallsFreeI);
                data->I = AllocateArray(length, ref nCallsAllocateI);
                data->capacityI = length;
            }
            if (null != data->phi)
            {
                AllocateP(data, length);
            }
            data->length = length;
            if (addX)
            {
                AddXArrayToSpectrum(data);
            }
        }

        /// <summary>
        /// Copies all properties and the values of src into dst, growing dst's arrays as needed.
        /// </summary>
        public static void CopySpectrum(spectrum_t* dst, spectrum_t* src)
        {
            if (null == dst || null == src) throw new ArgumentNullException("dst", "NULL spectrum passed to SpectrumManagement::CopySpectrum");
            bool srcHasX = (int)ValueFormat.VALUE_FORMAT_ARRAY == src->xValueFormat;
            ResizeSpectrum(dst, src->length, srcHasX);
            if (null != src->phi) AllocateP(dst, src->length);
            spectrum_t keep = *dst;
            *dst = *src;
            dst->I = keep.I; dst->capacityI = keep.capacityI;
            dst->X = keep.X; dst->capacityX = keep.capacityX;
            dst->phi = keep.phi; dst->capacityPhi = keep.capacityPhi;
            uint bytes = src->length * sizeof(float);
            Buffer.MemoryCopy(src->I, dst->I, bytes, bytes);
            if (srcHasX) Buffer.MemoryCopy(src->X, dst->X, bytes, bytes);
            if (null != src->phi) Buffer.MemoryCopy(src->phi, dst->phi, bytes, bytes);
            if (null == src->phi && null != dst->phi) dst->phiValueFormat = (int)ValueFormat.VALUE_FORMAT_NULL;
        }

        public static double GetIndexAtX(spectrum_t* data, double x)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::GetIndexAtX");
            if ((int)ValueFormat.VALUE_FORMAT_ARRAY == data->xValueFormat)
            {
                return GetIndexAtX(data->X, data->length, x);
            }
            return GetIndexAtX(data->xMin, data->xMax, data->length, x);
        }

        /// <summary>
        /// Fractional index of x in a monotonic x array (ascending or descending), clamped to the
        /// array.
        /// </summary>
        public static double GetIndexAtX(float* xArray, UInt32 length, double x)
        {
            if (null == xArray) throw new ArgumentNullException("xArray", "NULL x array passed to SpectrumManagement::GetIndexAtX");
            if (length < 2) return 0.0;
            double sign = (xArray[length - 1] >= xArray[0]) ? 1.0 : -1.0;
            if (sign * (x - xArray[0]) <= 0) return 0.0;
            if (sign * (x - xArray[length - 1]) >= 0) return length - 1.0;
            uint low = 0, high = length - 1;
            while (high - low > 1)
            {
                uint mid = (low + high) / 2;
                if (sign * (x - xArray[mid]) >= 0) low = mid; else high = mid;
            }
            return low + (x - xArray[low]) / ((double)xArray[high] - xArray[low]);
        }

        public static double GetXAt(spectrum_t* data, double index)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::GetXAt");
            if (data->length < 2) return data->xMin;
            index = Math.Max(0.0, Math.Min(index, data->length - 1.0));
            if ((int)ValueFormat.VALUE_FORMAT_ARRAY == data->xValueFormat)
            {
                uint low = Math.Min((uint)index, data->length - 2);
                return data->X[low] + (index - low) * ((double)data->X[low + 1] - data->X[low]);
            }
            return data->xMin + index * (data->xMax - data->xMin) / (data->length - 1);
        }

        public static double GetXAt(spectrum_t* data, int index)
        {
            return GetXAt(data, (double)index);
        }

        public static float GetYAtIndex(spectrum_t* data, UInt32 index)
        {
            if (null == data) throw new ArgumentNullException("data", "NULL spectrum passed to SpectrumManagement::GetYAtIndex");
            return data->I[index];
        }

        /// <summary>
        /// A wrapper around spectrum data owned elsewhere (the wrapper never frees it).
        /// </summary>
        public static ISpectrum GetManagedWrapper_CopySpectrum(spectrum_t* data)
        {
            return new FTSpectrumCopy(data);
        }

        /// <summary>
        /// A wrapper that takes ownership of the spectrum data.
        /// </summary>
        public static ISpectrum GetManagedWrapper(spectrum_t* data)
        {
            return FTSpectrum.Wrap(data);
        }

        private static float* AllocateArray(UInt32 size, ref uint counter)
        {
            int tailLength = DebugTail.Length + 1;
            byte* p = (byte*)Module1.calloc(1, size * sizeof(float) + (uint)tailLength);
            byte* tail = p + size * sizeof(float);
            for (int i = 0; i < DebugTail.Length; i++) tail[i] = (byte)DebugTail[i];
            counter++;
            return (float*)p;
        }

        private static void FreeArray(ref float* array, ref uint counter)
        {
            if (null == array) return;
            Module1.free(array);
            array = null;
            counter++;
        }

        /// <summary>
        /// True when the debug marker stands right after the first capacity values of array.
        /// </summary>
        public static bool HasDebugTail(float* array, UInt32 capacity)
        {
            if (null == array) return false;
            sbyte* tail = (sbyte*)(array + capacity);
            return DebugTail == new string(tail);
        }
    }
}
