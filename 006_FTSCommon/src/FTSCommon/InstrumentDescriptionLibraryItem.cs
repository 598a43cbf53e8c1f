/*
 * Holds a private copy of one native instrument record in memory from Interop.@new, so it outlives
 * later loads into the same native slot. The memory is released through FreeInstrument, both from
 * Dispose and from the finalizer. FreeInstrument clears the pointer, so a second release does
 * nothing. Description reads the start of the record as a zero-terminated ANSI string.
 */
using Interop = Module1;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace FTSCommon
{
    public class InstrumentDescriptionLibraryItem : IDisposable
    {
        private unsafe fts_instrument_t* value;

        /// <summary>
        /// Copies the instrument record of specIndex into memory owned by this item.
        /// </summary>
        public unsafe InstrumentDescriptionLibraryItem(ushort specIndex)
        {
            // Allocates space for one record, then copies the whole struct by value from the
            // native instrument data for specIndex.
            this.value = (fts_instrument_t*)Interop.@new((ulong)sizeof(fts_instrument_t));
            *this.value = *Interop.FTS_GetInstrumentData(specIndex);
        }

        [HandleProcessCorruptedStateExceptions]
        protected unsafe virtual void Dispose(bool disposing)
        {
            // Both branches free the record, since it is unmanaged memory that the garbage
            // collector never reclaims.
            if (disposing)
            {
                this.FreeInstrument();
            }
            else
            {
                this.FreeInstrument();
            }
        }

        public unsafe string Description()
        {
            // Reads bytes from the start of the record up to the first zero and decodes them as a
            // string.
            return new string((sbyte*)this.value);
        }

        private unsafe void FreeInstrument()
        {
            fts_instrument_t* valuePtr = this.value;
            if (valuePtr != null)
            {
                Interop.delete((void*)valuePtr);
                IntPtr zero = IntPtr.Zero;
                // Clearing the pointer makes a later Dispose or finalizer call skip the delete.
                this.value = (fts_instrument_t*)(void*)zero;
            }
        }        
        
        private unsafe void DestroyInstrument()
        {
            this.FreeInstrument();
        }

        public void Dispose()
        {
            this.Dispose(true);
            // The record is already freed, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        ~InstrumentDescriptionLibraryItem()
        {
            this.Dispose(false);
        }
    }
}
