/*
 * Holds a spectrometer index and, in Serial, turns the null-terminated native string that
 * FTS_GetInstrumentData returns for it into a managed string.
 */
using NativeMethods = Module1;
namespace FTSCommon
{
    public class FTSInstrument
    {
        protected ushort m_specIndex;

        public FTSInstrument( ushort specIndex )
        {
            m_specIndex = specIndex;
        }

        public unsafe string Serial()
        {
            sbyte* serialPointer = (sbyte*)NativeMethods.FTS_GetInstrumentData( m_specIndex );

            return new string( serialPointer );
        }
    }
}
