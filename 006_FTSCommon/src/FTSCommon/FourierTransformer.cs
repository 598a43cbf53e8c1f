/*
 * Base for transforms that keep a native buffer of complex_f values and its length.
 * CreateResultDataSet allocates the buffer at half the input length, the Get methods derive
 * magnitude or phase arrays from it, and Dispose or the finalizer release it through FreeResult.
 */
using NativeMethods = Module1;
using System;

namespace FTSCommon
{
    public unsafe class FourierTransformer : MathOnArrayData, IDisposable
    {
        /// <summary>
        /// Native memory owned by this instance; null until CreateResultDataSet runs and again
        /// after FreeResult.
        /// </summary>
        protected complex_f* result;
        protected uint resultLength;

        public FourierTransformer()
        {
            result = null;
            resultLength = 0;
        }

        ~FourierTransformer()
        {
            Dispose( false );
        }

        #region IDispose methods
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( bool disposing )
        {
            FreeResult();
        }
        #endregion

        private void FreeResult()
        {
            complex_f* current = result;
            if( current != null )
            {
                NativeMethods.free( (void*)current );
                // Resetting to null means a second Dispose or the finalizer cannot free the same
                // block twice.
                result = null;
            }
        }

        public float* GetAbsoluteOfResult()
        {
            // Four bytes per float; the caller owns the returned block, which this class never
            // frees.
            float* absValues = (float*)NativeMethods.Allocate( resultLength * 4 );
            NativeMethods.FTS_Complex_Abs( result, absValues, resultLength );

            return absValues;
        }

        public float* GetPhaseOfResult()
        {
            float* phaseValues = (float*)NativeMethods.Allocate( resultLength * 4 );
            NativeMethods.FTS_Complex_Phase( result, phaseValues, resultLength );

            return phaseValues;
        }

        public uint GetResultLength()
        {
            return resultLength;
        }

        protected void CreateResultDataSet( uint length )
        {
            // Halves the length, so 1024 gives 512 entries, zero-filled by calloc at 8 bytes each.
            uint nFirstDataLength = length >> 1;

            resultLength = nFirstDataLength;
            result = (complex_f*)NativeMethods.calloc( nFirstDataLength, 8 );
        }

        protected uint GetNextHigherPowerOfTwo( uint length )
        {
            uint templength;
            int power2 = 0;

            // Counts the bits needed to hold length and returns 2 to that count: 5 needs 3 bits
            // and gives 8, an exact power such as 8 gives 16, and 0 gives 1.
            templength = length;
            if( length != 0 )
            {
                do
                {
                    power2++;
                    templength >>= 1;
                } while( templength != 0 );
            }

            return (uint)1 << power2;// 2^^power2
        }
    }
}
