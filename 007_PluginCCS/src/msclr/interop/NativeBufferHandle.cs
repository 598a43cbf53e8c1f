/*
 * Holds a native pointer and passes it to Module1.yy on both the Dispose(true) and Dispose(false)
 * paths. As a context_node_base that implements IDisposable, it can be an entry that
 * marshal_context disposes when it walks its clean-up list.
 */
using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    using Plugin_CCS;

    /// <summary>
    /// Clean-up node that releases a native string buffer
    /// </summary>
    internal class NativeBufferHandle : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        private unsafe void ReleaseNativeBuffer()
        {
            Module1.yy((void*)_ptr);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Module1.yy((void*)_ptr);
            }
            else
            {
                ReleaseNativeBuffer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
