/*
 * Frequency in THz, code 0x03. ConvertValueTo works in two hops: any other source code is first
 * turned into cm⁻¹ by Unit_X_wavenumbers, and then Module1 maps that wavenumber to THz, so a code
 * the wavenumber class rejects throws here too. PrefixOrder 12 relates the shown THz to the Hz
 * form of ToString_NoPrefix.
 */
using DortaTo;

namespace FTSCommon
{
	public class Unit_X_THz : Unit_Spectrum_XAxisUnit
	{
		public Unit_X_THz ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_THz ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == ToInt ())
			{
				return value;
			}
			// Because of this hop, eV and both nm codes need no branch of their own here.
			double waveNumber = new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);

			return Module1.FTS_Convert_WaveNumber_To_THz (waveNumber);
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			// A THz input unit gets no filter. Each other handled code gets an input filter built
			// around X(), and an unhandled code leaves the function as it is.
			if (function.InputUnit.ToInt () == 0x03) {
			} else if (function.InputUnit.ToInt () == 0x02) {
				function.function.InputFilter = new Multiplication (new X (),new Scalar( 29.9792458 / 1000));
			} else if (function.InputUnit.ToInt () == 0x06) {
				function.function.InputFilter = new Multiplication (new X (), new Scalar (2.417989448547736573753196831299361472474371086840333339032735397512055879177e2));
			} else if (function.InputUnit.ToInt () == 0x04 || function.InputUnit.ToInt () == 0x05) {
				function.function.InputFilter = new Division (new Scalar (10000000 * 29.9792458 / 1000), new X ());
			}
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return 12;
		}
		public override int ToInt ()
		{
			return 0x03;
		}
		public override string ToString ()
		{
			return "THz";
		}
		public override string ToString_NoPrefix ()
		{
			return "Hz";
		}
		public override string ToString_Description ()
		{
			return "Frequency";
		}
	}
}
