/*
 * Plain exception type with an optional message; it adds no members.
 */
using System;

namespace FTSScripting
{
    public class ScriptAbortedException : Exception
    {
        public ScriptAbortedException(string str) : base(str) { }
		public ScriptAbortedException() { } 
    }
}
