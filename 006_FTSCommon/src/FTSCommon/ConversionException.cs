/*
 * Exception type whose three constructors pass an optional message and inner exception unchanged
 * to System.Exception.
 */
using System;

namespace FTSCommon
{
    public class ConversionException : Exception
    {
        public ConversionException(string str, Exception innerException)
            : base(str, innerException)
        { }

        public ConversionException(string str)
            : base(str)
        { }
        public ConversionException()
            : base()
        { }
    }
}
