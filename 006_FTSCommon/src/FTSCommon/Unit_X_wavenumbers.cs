/*
 * Wavenumbers in cm⁻¹, code 0x02, act as the hub of x-axis conversion. The THz, eV and both nm
 * classes call this ConvertValueTo to get a wavenumber before their own last step, so a code
 * rejected here also fails in them unless they handle that code first. A second class, for 1/m,
 * reuses it and multiplies the result by 100.
 */
using System;
using DortaTo;

namespace FTSCommon
{
	public class Unit_X_wavenumbers : Unit_Spectrum_XAxisUnit
	{
		public Unit_X_wavenumbers ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_wavenumbers ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			// Accepts only the five codes 0x02 to 0x06, and only the air-wavelength case needs
			// pressure, temperature and humidity.
			switch(previousUnit)
			{
				case 0x02:
				return value;
				case 0x03:
				return 	Module1.FTS_Convert_THz_To_WaveNumber (value);
				case 0x04:
				return Module1.FTS_Convert_nm_vac_To_WaveNumber (value);
				case 0x05:
				return Module1.FTS_Convert_nm_air_To_WaveNumber (value, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
				case 0x06:
				return Module1.FTS_Convert_eV_To_WaveNumber (value);
			}
			// Every other code, for example cm (0x01) or seconds (0x08), ends here. The message
			// names the source unit through Create(previousUnit).ToString().
			throw new ConversionException ("Illegal unit conversion. Cannot convert value from " + Create (previousUnit).ToString () + 
			                               " to wavenumbers. ");
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			// A cm⁻¹ input unit gets no filter. Each other handled code gets X() divided by a
			// scalar, or a scalar divided by X(), and any other code leaves the function
			// unchanged.
			if (function.InputUnit.ToInt () == 0x02) {
			} else if (function.InputUnit.ToInt () == 0x03) {
				function.function.InputFilter = new Division (new X (), new Scalar (29.9792458 / 1000));
			} else if (function.InputUnit.ToInt () == 0x06) {
				function.function.InputFilter = new Division (new X (), new Scalar (1.23984187433099720079582082504767428323166969083158515812052526128227902193335e-4));
			} else if (function.InputUnit.ToInt () == 0x04 || function.InputUnit.ToInt () == 0x05) {
				// For either nm code the filter is 10000000 / X(), so an X() of 500 gives 20000
				// and 1000 gives 10000.
				function.function.InputFilter = new Division (new Scalar (10000000), new X ());
			}
		}
		public override bool CanUseSIPrefix()
		{
			return false;
		}
		public override int PrefixOrder()
		{
			return 0;
		}
		public override int ToInt ()
		{
			return 0x02;
		}
		public override string ToString ()
		{
			// OSVersion major numbers above 5 get the superscript minus sign. Version 5 and below
			// get an ASCII hyphen before the superscript one.
			if(System.Environment.OSVersion.Version.Major>5)
			{
				return "cm⁻¹";
			}
			else
			{
				return "cm-¹";
			}
		}
		public override string ToString_NoPrefix ()
		{
			return ToString();
		}
		public override string ToString_Description()
		{
			return "Wavenumbers";
		}
	}

	/// <summary>
	/// Vacuum wavenumbers in 1/m, as the wavelength meter of a device reports them. Values in
	/// this unit are converted to other units through cm⁻¹ (1/100 of the value).
	/// </summary>
	public class Unit_Wavenumber_InverseVacuumMeters : Unit_Spectrum_XAxisUnit
	{
		public override Unit Copy () { return new Unit_Wavenumber_InverseVacuumMeters (); }
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			// The cm⁻¹ result is multiplied by 100, so a source that yields 2000 cm⁻¹ comes out as
			// 200000 m⁻¹.
			return 100.0 * new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
		}
		public override bool CanUseSIPrefix() { return false; }
		public override int PrefixOrder() { return 0; }
		public override int ToInt () { return 0x0a; }
		public override string ToString () { return "m⁻¹"; }
		public override string ToString_NoPrefix () { return ToString(); }
		public override string ToString_Description() { return "Vacuum wavenumbers per meter"; }
	}
}
