using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    /// <summary>
    /// Base class for the nodes held in a marshal context's clean-up list
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Helper context to carry all pieces that have to be released after marshaling.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Holds every object that must be released when the context is disposed.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// For each object in the clean-up list, dispose the object
        /// </summary>
        private void DisposeCleanUpList()
        {
            // Entries that do not implement IDisposable are skipped.
            foreach (object entry in _clean_up_list)
            {
                IDisposable node = entry as IDisposable;
                if (node != null)
                {
                    node.Dispose();
                }
            }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCleanUpList();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // All clean-up is done here, so no finalization is needed afterwards.
            GC.SuppressFinalize(this);
        }
    }
}
