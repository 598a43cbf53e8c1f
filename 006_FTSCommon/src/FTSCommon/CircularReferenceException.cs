/*
 * Exception type that carries an optional message; both constructors pass straight through to
 * Exception.
 */
using System;

namespace FTSCommon
{
    public class CircularReferenceException : Exception
    {
        public CircularReferenceException(String str)
            : base(str)
        {
        }

        public CircularReferenceException()
            : base()
        {
        }
    }
}
