using System;

namespace FTSCommon
{
    /// <summary>
    /// Represents an error that occurred during the generation of the spectrometer.
    /// </summary>
    public class InstrumentGenerationException : Exception
    {
        /// <summary>
        /// Represents an exception during the instrument generation with the 
        /// standard exception represented by the message.
        /// </summary>
        /// <param name="str">The error message which occurred during the generation.</param>
        public InstrumentGenerationException(String str) : base(str) { }

        
        /// <summary>
        /// Parameterless form for callers that have no message.
        /// </summary>
        public InstrumentGenerationException(){ }
    }
}
