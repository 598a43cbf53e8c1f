/*
 * Wavelength in nm, in two classes on Unit_Spectrum_WavelengthUnit: vacuum, code 0x04, and air,
 * code 0x05. A value already in the class's own code is returned as it is. Any other value first
 * becomes cm⁻¹ through Unit_X_wavenumbers and is then handed to a Module1 helper.
 */
namespace FTSCommon
{
	public class Unit_X_nm_vac : Unit_Spectrum_WavelengthUnit
	{
		public Unit_X_nm_vac ()
		{

		}
		public override Unit Copy ()
		{
			return new Unit_X_nm_vac ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == ToInt ())
			{
				return value;
			}
			// For an air-wavelength source (0x05) the air conditions are used here, in the
			// wavenumber step, because the final vacuum step takes only the wavenumber.
			double waveNumber = new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);

			return Module1.FTS_Convert_WaveNumber_To_nm_vac (waveNumber);
		}
		public override int ToInt ()
		{
			return 0x04;
		}
		public override string ToString ()
		{
			return "nm (vac)";
		}
		public override string ToString_NoPrefix ()
		{
			return "m (vac)";
		}
	}
	public class Unit_X_nm_air : Unit_Spectrum_WavelengthUnit
	{
		public Unit_X_nm_air ()
		{
		}
		public override Unit Copy ()
		{
			return new Unit_X_nm_air ();
		}
		public override double ConvertValueTo (double value, int previousUnit, double atmPressure_hPa, double airTemp_c, double relativeHumididty_perc)
		{
			if (previousUnit == ToInt ())
			{
				return value;
			}
			double waveNumber = new Unit_X_wavenumbers ().ConvertValueTo (value, previousUnit, atmPressure_hPa, airTemp_c, relativeHumididty_perc);

			// Only this final step uses the air conditions. A 0x05 source has already returned
			// unchanged, and the other codes the wavenumber step accepts ignore the conditions.
			return Module1.FTS_Convert_WaveNumber_To_nm_air (waveNumber, atmPressure_hPa, airTemp_c, relativeHumididty_perc);
		}
		public override int ToInt ()
		{
			return 0x05;
		}
		public override string ToString ()
		{
			return "nm (air)";
		}
		public override string ToString_NoPrefix()
		{
			return "m (air)";
		}
	}
}
