namespace FTSCommon
{
	/// <summary>
	/// Photon energy in eV, id 0x06. Wavelength sources use direct helpers, and all others route
	/// through wavenumbers.
	/// </summary>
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
				// Air and vacuum nm convert straight to eV without the wavenumber step.
				return Module1.FTS_Convert_nm_air_To_eV (value, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
			}
			else if (previousUnit == 0x04)
			{
				return Module1.FTS_Convert_nm_vac_To_eV (value);
			}
			else
			{
				double waveNumber = new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
				return Module1.FTS_Convert_WaveNumber_To_eV (waveNumber);
			}
		}
		public override void ConvertFunctionTo (IFunction function)
		{
			// Only the input unit is relabelled. No input filter is installed, unlike the
			// wavenumber and THz classes.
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
