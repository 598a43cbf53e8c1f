using System;

namespace FTSCommon
{
    internal unsafe partial class SpectrumManagement
    {
        public static spectrum_t* AllocateOneSpectrum(UInt32 size, bool addX, bool addPhase)
        {
            // The phase array is added only after the intensity and X arrays exist, on the same
            // size.
            spectrum_t* data = AllocateOneSpectrum(size, addX);
            if (addPhase)
            {
                AllocateP(data, size);
            }
            return data;
        }

        /*!
         Not a systematic count, just for tracing internally in this module. We are aware that
         the counting is not thread safe (risk of overwriting each other), but still does the
         trick for its purpose, which is simply parity between the total memory allocated
         for spectrum structures (uint32) and that released.
         */
        private static uint nCallsAllocateI = 0;

        /*!
         Not a systematic count, just for tracing
         */
        private static uint nCallsAllocateX = 0;

        /*!
         Not a systematic count, just for tracing
         */
        private static uint nCallsAllocateP = 0;

        /*!
         Not a systematic count, just for tracing.
         */
        private static uint nCallsFreeI = 0;

        /*!
         Not a systematic count, just for tracing
         */
        private static uint nCallsFreeX = 0;

        /*!
         Not a systematic count, just for tracing
         */
        private static uint nCallsFreeP = 0;


        public static double GetIndexAtX(double xMin, double xMax, UInt32 length, double x)
        {
            // Avoid extrapolating outside spectrum edges.
            return Math.Max(Math.Min((x - xMin) * (length - 1u) / (xMax - xMin), (double)length - 1.0), 0.0);
        }

        public static uint GetNumberOfAllocatedSpectra()
        {
            // Counters are not incremented atomically, so values may be off under concurrent use.
            return SpectrumManagement.nCallsAllocateI;
        }
        public static uint GetNumberOfAllocatedXArrays()
        {
            return SpectrumManagement.nCallsAllocateX;
        }
        public static uint GetNumberOfDeletedSpectra()
        {
            return SpectrumManagement.nCallsFreeI;
        }
        public static uint GetNumberOfDeletedXArrays()
        {
            return SpectrumManagement.nCallsFreeX;
        }
    }
}
