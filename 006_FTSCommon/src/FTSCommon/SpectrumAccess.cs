/*
 * Wraps a native spectrum_t record reached through the data pointer. Most properties read or write
 * its fields directly, while allocation, resizing, copying and deletion go through
 * SpectrumManagement. Many members dereference data without a null check, so Allocate or a derived
 * constructor must run first. Only Length, Capacity, the array getters and DeleteSpectrum tolerate
 * a missing record. Four header values live only on the managed object and travel with copies
 * through CopyHeaderTo. GetString and SetString convert between NUL-terminated UTF-8 buffers and
 * strings.
 */
using System;
using System.Text;

namespace FTSCommon
{
    /// <summary>
    /// The members of Spectrum that read and write the spectrum_t record.
    /// </summary>
    public unsafe partial class Spectrum
    {
        /// The driver's resolution and sensitivity mode codes.
        public const int OSA2_LOWRESOLUTION = 0;
        /// <summary>
        /// Resolution and sensitivity codes share numeric values (0 is both low resolution and
        /// medium-low sensitivity), so what a code means depends on which driver call receives it.
        /// </summary>
        public const int OSA2_HIGHRESOLUTION = 1;
        public const int OSA2_MEDIUM_LOW_SENSITIVITY = 0;
        /// <summary>
        /// Low sensitivity is 1 and medium-low is 0, so the numeric order is not the sensitivity
        /// order.
        /// </summary>
        public const int OSA2_LOW_SENSITIVITY = 1;
        public const int OSA2_MEDIUM_HIGH_SENSITIVITY = 2;
        public const int OSA2_HIGH_SENSITIVITY = 3;

        /// The bits of the driver's instrument status word (bit 3 is the reference laser).
        public const uint OSA2_INSTR_INTERNAL_ERROR = 1u << 0;
        public const uint OSA2_INSTR_DIAG_WARMUP = 1u << 1;
        public const uint OSA2_INSTR_MTR_SIGNAL_TIMEOUT = 1u << 2;
        public const uint OSA2_INSTR_DIAG_SIGNAL = 1u << 3;
        public const uint OSA2_INSTR_DIAG_TEMP = 1u << 4;
        public const uint OSA2_INSTR_DIAG_PAIR = 1u << 5;
        public const uint OSA2_INSTR_DIAG_LOW = 1u << 6;
        public const uint OSA2_INSTR_DIAG_HIGH = 1u << 7;
        public const uint OSA2_INSTR_DIAG_REFWARMUP = 1u << 8;
        /// <summary>
        /// Each constant is a single bit; test the status word with bitwise AND, since several bits
        /// can be set at once.
        /// </summary>
        public const uint OSA_INSTRSTS_INVALIDDATA = 1u << 9;

        /// The driver's communication status codes (0 = connected).
        public const uint OSA_CONNECTED = 0;
        /// <summary>
        /// These are whole values to compare for equality, not bits.
        /// </summary>
        public const uint COMMSTATUS_NOTOPENFORCOMMUNICATION = 1;
        public const uint COMMSTATUS_UNPLUGGED = 2;
        public const uint OSA2_COMMSTATUS_ERROR_COMMFAIL = 3;

        /// The driver's acquisition error codes.
        public const uint OSA2_ERROR_TIMEOUT = 0x120;
        public const uint OSA2_ERROR_CALCSPEC_FAILED = 0x121;
        public const uint OSA2_ERROR_IGRAM_INVALIDDATA = 0x122;

        /// <summary>
        /// Creates a spectrum without data; Allocate (or a derived constructor) provides it.
        /// </summary>
        protected Spectrum()
        {
        }

        /// <summary>
        /// Allocates the data, or resizes the existing data, to length values. Without addX the
        /// x axis is the linear one from XMin to XMax.
        /// </summary>
        public virtual void Allocate(uint length, bool addX, bool addPhi)
        {
            // With no record yet, a new one is allocated with the requested x and phase arrays and
            // the method returns.
            if (null == data)
            {
                data = SpectrumManagement.AllocateOneSpectrum(length, addX, addPhi);
                return;
            }
            // Without addX, an existing record is switched to min-max x format before the resize,
            // so the x axis is derived from XMin and XMax.
            if (!addX) data->xValueFormat = (int)ValueFormat.VALUE_FORMAT_MIN_MAX;
            SpectrumManagement.ResizeSpectrum(data, length, addX);
            // A phase array is allocated only when addPhi is set.
            if (addPhi) SpectrumManagement.AllocateP(data, length);
        }

        public virtual void DeleteSpectrum()
        {
            if (null != data)
            {
                // Setting data to null afterwards makes a second call do nothing and makes Length
                // report 0.
                SpectrumManagement.DeleteSpectrum(data);
                data = null;
            }
        }

        public virtual ISpectrum Clone()
        {
            // The copy gets x and phase arrays only where this spectrum stores them as arrays.
            Spectrum copy = new Spectrum(Length, ValueFormat.VALUE_FORMAT_ARRAY == xValueFormat, ValueFormat.VALUE_FORMAT_ARRAY == phiValueFormat);
            CopySpectrumTo(copy);
            return copy;
        }

        /// <summary>
        /// Copies values and properties into destination, which keeps its own memory.
        /// </summary>
        protected void CopySpectrumTo(Spectrum destination)
        {
            // An empty destination is first given a plain record with no x or phase arrays. A
            // destination that already has data keeps its own memory.
            if (null == destination.data) destination.Allocate(Length, false, false);
            // The destination comes first in the argument list, then the source.
            SpectrumManagement.CopySpectrum(destination.data, data);
            CopyHeaderTo(destination);
        }

        /// <summary>
        /// Empties the spectrum (length 0); the memory is kept.
        /// </summary>
        public virtual void Clear()
        {
            // Capacity is kept, so the spectrum can be refilled without reallocating; data must
            // not be null.
            data->length = 0;
        }

        public virtual void UpdateYLimits()
        {
            // For an empty spectrum the loop never runs, and yMin stays float.MaxValue and yMax
            // float.MinValue, so yMin > yMax means there is no data. For values 3, -1, 2 the
            // limits become -1 and 3.
            float min = float.MaxValue, max = float.MinValue;
            for (uint i = 0; i < data->length; i++)
            {
                min = Math.Min(min, data->I[i]);
                max = Math.Max(max, data->I[i]);
            }
            data->yMin = min;
            data->yMax = max;
        }

        public virtual uint Length
        {
            get { return (null == data) ? 0 : data->length; }
            // The resize keeps an x array only when x is stored as an array.
            set { SpectrumManagement.ResizeSpectrum(data, value, ValueFormat.VALUE_FORMAT_ARRAY == xValueFormat); }
        }

        public virtual uint Capacity
        {
            get { return (null == data) ? 0 : data->capacityI; }
        }

        public virtual float this[uint index]
        {
            get { return data->I[index]; }
            set { data->I[index] = value; }
        }

        public virtual float get_Value(uint index) { return data->I[index]; }
        public virtual void set_Value(uint index, float value) { data->I[index] = value; }
        public virtual void set_X(uint index, float value) { data->X[index] = value; }

        /// <summary>
        /// Value at position x, linearly interpolated between neighbouring points.
        /// </summary>
        public virtual double GetValueAtX(double x)
        {
            // GetIndexAtX gives a fractional index, which GetValueAtIndex interpolates.
            return GetValueAtIndex(GetIndexAtX(x));
        }

        public virtual double GetValueAtIndex(double index)
        {
            // An empty spectrum gives 0.0 rather than reading the array.
            if (0 == data->length) return 0.0;
            // The index is clamped to the valid range, so -1 reads I[0] and anything past the end
            // reads the last value.
            index = Math.Max(0.0, Math.Min(index, data->length - 1.0));
            uint low = (uint)index;
            // The last point has no right neighbour, so its value is returned as is.
            if (low + 1 >= data->length) return data->I[low];
            // Linear interpolation in double: for index 2.25 with I[2]=4 and I[3]=8 the result is
            // 4 + 0.25 × 4 = 5.
            return data->I[low] + (index - low) * ((double)data->I[low + 1] - data->I[low]);
        }

        public virtual float* GetSpectralData() { return (null == data) ? null : data->I; }
        /// <summary>
        /// In min-max format there is no X array and null is returned, so callers derive x from
        /// XMin and XMax.
        /// </summary>
        public virtual float* GetXArray() { return (null == data || ValueFormat.VALUE_FORMAT_ARRAY != xValueFormat) ? null : data->X; }
        public virtual float* GetPhaseArray() { return (null == data) ? null : data->phi; }

        public virtual SpectrumType Type
        {
            get { return (SpectrumType)data->type; }
            set { data->type = (int)value; }
        }

        public virtual ValueFormat xValueFormat
        {
            get { return (ValueFormat)data->xValueFormat; }
            set { data->xValueFormat = (int)value; }
        }

        public virtual ValueFormat phiValueFormat
        {
            get { return (ValueFormat)data->phiValueFormat; }
            set { data->phiValueFormat = (int)value; }
        }

        public virtual uint xAxisUnit
        {
            get { return (uint)data->xAxisUnit; }
            set { data->xAxisUnit = (int)value; }
        }

        public virtual uint yAxisUnit
        {
            get { return (uint)data->yAxisUnit; }
            set { data->yAxisUnit = (int)value; }
        }

        public virtual double XMin
        {
            get { return data->xMin; }
            set { data->xMin = value; }
        }

        public virtual double XMax
        {
            get { return data->xMax; }
            set { data->xMax = value; }
        }

        public virtual double Resolution
        {
            get { return data->resolution; }
            // The value is stored as float, so a double set here loses precision.
            set { data->resolution = (float)value; }
        }

        public virtual string Name
        {
            get { return GetString(data->name); }
            // 256 bytes including the terminator allow at most 255 UTF-8 bytes.
            set { SetString(data->name, 256, value); }
        }

        public virtual string Comment
        {
            get { return GetString(data->comment); }
            set { SetString(data->comment, 1024, value); }
        }

        public virtual string InstrumentSerial
        {
            get { return GetString(data->instrumentSerial); }
            set { SetString(data->instrumentSerial, 64, value); }
        }

        public virtual uint Date { get { return data->date; } set { data->date = value; } }
        public virtual uint Time { get { return data->time; } set { data->time = value; } }
        public virtual uint UTCTime { get { return data->utcTime; } set { data->utcTime = value; } }
        public virtual float Temperature { get { return data->temperature; } set { data->temperature = value; } }
        public virtual float Pressure { get { return data->pressure; } set { data->pressure = value; } }
        public virtual float RelativeHumidity { get { return data->relativeHumidity; } set { data->relativeHumidity = value; } }
        public virtual int Air_measureOptions { get { return data->airMeasureOptions; } set { data->airMeasureOptions = value; } }
        public virtual uint AverageNum { get { return data->averageNum; } set { data->averageNum = value; } }
        public virtual ushort ADCBitCount { get { return data->adcBitCount; } set { data->adcBitCount = value; } }
        /// <summary>
        /// YMin and YMax are read-only here and change only when UpdateYLimits runs.
        /// </summary>
        public virtual double YMin { get { return data->yMin; } }
        public virtual double YMax { get { return data->yMax; } }

        /// Header values spectrum_t has no field for: they stay with this object, and copies made
        /// by CopySpectrumTo or CopyTo carry them.
        public virtual bool RollingAverage { get; set; }
        public virtual string InstrumentModel { get; set; }
        public virtual string InstrumentOperator { get; set; }
        public virtual bool IsSaturated { get; set; }

        /// <summary>
        /// Virtual, so an override can copy further managed-only values.
        /// </summary>
        protected virtual void CopyHeaderTo(Spectrum destination)
        {
            destination.RollingAverage = RollingAverage;
            destination.InstrumentModel = InstrumentModel;
            destination.InstrumentOperator = InstrumentOperator;
            destination.IsSaturated = IsSaturated;
        }

        internal static string GetString(sbyte* text)
        {
            // The buffer must be NUL-terminated; the length is counted up to the first zero byte
            // and that many bytes are decoded as UTF-8.
            int length = 0;
            while (0 != text[length]) length++;
            return Encoding.UTF8.GetString((byte*)text, length);
        }

        /// <summary>
        /// Stores value NUL-terminated in a buffer of size bytes, cut to fit.
        /// </summary>
        internal static void SetString(sbyte* buffer, int size, string value)
        {
            // A null string is stored as empty, giving just a terminator.
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            // For size 64 and a 70-byte string, 63 bytes are copied and buffer[63] becomes 0. A
            // cut can fall inside a multi-byte character.
            int length = Math.Min(bytes.Length, size - 1);
            for (int i = 0; i < length; i++) buffer[i] = (sbyte)bytes[i];
            buffer[length] = 0;
        }
    }
}
