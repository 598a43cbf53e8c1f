/*
 * Photon energy in eV, code 0x06. ConvertValueTo goes straight to eV from either nm code through
 * Module1 and passes the air conditions only for the air wavelength. Every other source code goes
 * through Unit_X_wavenumbers first. ConvertFunctionTo installs an input filter and then relabels
 * the function's input unit as eV.
 */
using DortaTo;

namespace FTSCommon
{
	public class Unit_X_eV : Unit_Spectrum_XAxisUnit
	{
		public Unit_X_eV ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_eV ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == ToInt ())
			{
				return value;
			}
			else if (previousUnit == 0x05)
			{
				// Air wavelengths reach eV in one step with pressure, temperature and humidity, so
				// no wavenumber detour is taken.
				return Module1.FTS_Convert_nm_air_To_eV (value, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
			}
			else if (previousUnit == 0x04)
			{
				return Module1.FTS_Convert_nm_vac_To_eV (value);
			}
			else
			{
				// Any other code, including cm⁻¹ and THz, becomes a wavenumber first. A code that
				// the wavenumber class rejects throws a ConversionException from there.
				double waveNumber = new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
				return Module1.FTS_Convert_WaveNumber_To_eV (waveNumber);
			}
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			// The input filter maps a photon energy to the function's own x unit, as in the
			// wavenumber and THz classes; then the input unit is relabelled.
			if (function.InputUnit.ToInt () == 0x02) {
				function.function.InputFilter = new Division (new X (), new Scalar (1.23984187433099720079582082504767428323166969083158515812052526128227902193335e-4));
			} else if (function.InputUnit.ToInt () == 0x03) {
				function.function.InputFilter = new Multiplication (new X (), new Scalar (2.417989448547736573753196831299361472474371086840333339032735397512055879177e2));
			} else if (function.InputUnit.ToInt () == 0x04 || function.InputUnit.ToInt () == 0x05) {
				// Both nm codes share one reciprocal filter, so the air conditions play no part in
				// function conversion.
				function.function.InputFilter = new Division (new Scalar (1e7 * 0.00012398418743309972), new X ());
			}
			// Runs for every input unit, whether handled or not, after any filter has been set.
			function.InputUnit = Copy ();
		}
		public override bool CanUseSIPrefix()
		{
			return true;
		}
		public override int PrefixOrder ()
		{
			return 0;
		}
		public override int ToInt ()
		{
			return 0x06;
		}
		public override string ToString ()
		{
			return "eV";
		}
		public override string ToString_NoPrefix ()
		{
			return "eV";
		}
		public override string ToString_Description ()
		{
			return "Photon Energy";
		}
	}
}
