/*
 * Undo records for trace edits. Each is a TraceUndoInfo subclass that states its kind through
 * Type: 1 for pixel data, 2 for a spectrum, 3 for a clear and 4 for a function. Each overrides
 * Dispose(bool) so that it releases its own payload only when disposing is true. The base Dispose
 * is called in a finally block, so the base cleanup runs even if the release throws.
 */
using System;

namespace FTSCommon
{
    /// <summary>
    /// Keeps the array data of a trace for undo; Dispose drops the reference.
    /// </summary>
    public class TraceUndo_Spectrum : TraceUndoInfo
    {
        public TraceData_ArrayData spectrumData;

        public TraceUndo_Spectrum() : base()
        {
            this.spectrumData = null;
        }

        private void ReleaseSpectrum()
        {
          this.spectrumData = (TraceData_ArrayData) null;
        }

        public override int Type ()
        {
            return 2;
        }

        /// <summary>
        /// A call with disposing false skips the managed release and goes straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseSpectrum();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    public class TraceUndo_PixelData : TraceUndoInfo
    {
        /// <summary>
        /// Native buffer of saved values, owned by this record and freed with Module1.delete on
        /// Dispose; fromIdx and toIdx hold the index range it covers, and both are 0 until set.
        /// </summary>
        public unsafe float* data;
        public UInt32 fromIdx;
        public UInt32 toIdx;

        public unsafe TraceUndo_PixelData()  : base( )
        {
          this.data = null;
          this.fromIdx = 0U;
          this.toIdx = 0U;
        }

        private unsafe void GetRidOfPixels()
        {
            float* tmpPtr = this.data;
            // The null check, together with resetting the field, makes a second Dispose do nothing
            // instead of freeing the buffer twice.
            if (tmpPtr != null)
            {
                Module1.delete(tmpPtr);
                this.data = null;
            }
        }

        public override int Type()
        {
            return 1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    GetRidOfPixels();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

    }

    /// <summary>
    /// Keeps a functional trace for undo; Dispose drops the reference.
    /// </summary>
    public class TraceUndo_Function : TraceUndoInfo
    {
        public TraceData_FunctionalData data;

        public TraceUndo_Function()
        {
            this.data = null;
        }

        private void GetRidOfFunction()
        {
          data = (TraceData_FunctionalData) null;
        }

        public override int Type()
        {
            return 4;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.GetRidOfFunction();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Marks a clear and has no payload, so its try block is empty and only the base cleanup runs.
    /// </summary>
    public class TraceUndo_Clear : TraceUndoInfo
    {
        public TraceUndo_Clear() : base( )
        {
        }

        public override int Type()
        {
          return 3;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
