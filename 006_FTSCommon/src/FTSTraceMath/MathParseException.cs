/*
 * Exception that only passes its message string to System.Exception.
 */
using System;

namespace FTSTraceMath
{
	public class MathParseException : System.Exception
	{
		public MathParseException(string str)
			: base(str)
		{
		}

	}
}
