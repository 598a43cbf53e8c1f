/*
 * Builds a list of instrument descriptions from the *.tlosa files in the application data folder.
 * Each file path is passed to native code, which loads it into instrument slot 7. That slot is
 * then copied into a new InstrumentDescriptionLibraryItem before the next file is loaded.
 */
using Interop = Module1;
namespace FTSCommon
{
    using System;
    using System.Runtime.InteropServices;

    public class InstrumentDescriptionLibrary
    {
        private InstrumentDescriptionLibraryItem[] m_library;

        public InstrumentDescriptionLibrary()
        {            
        }

        public void LoadFromDisk()
        {
            this.LoadLibraryItems();
        }

        private unsafe void LoadLibraryItems()
        {
            string applicationDataFolder = ApplicationData.GetApplicationDataFolder();
            string[] files = new LocalFileFinder().GetFiles(applicationDataFolder, "*.tlosa");
            this.m_library = new InstrumentDescriptionLibraryItem[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                // The path is marshalled as ANSI into unmanaged memory and freed once the native
                // load returns.
                sbyte* ptr = (sbyte*)((void*)Marshal.StringToHGlobalAnsi(files[i]));
                Interop.FTS_LoadInstrumentInfo(7, ptr);
                // The copy has to happen before the next iteration loads another file into the
                // same slot 7.
                this.m_library[i] = new InstrumentDescriptionLibraryItem((ushort)7);
                IntPtr ptr2 = new IntPtr((void*)ptr);
                Marshal.FreeHGlobal(ptr2);
            }
        }
    }
}
