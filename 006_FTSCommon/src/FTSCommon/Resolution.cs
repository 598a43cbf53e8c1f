using System;

namespace FTSCommon
{
	/// <summary>
	/// Summary for Resolution class
	/// </summary>
	public class Resolution
	{
		// Unit identifiers as returned by Unit.ToInt()
		private const int UNIT_X_INVERSE_CENTIMETERS = 2;
		private const int UNIT_X_THZ                 = 3;
		private const int UNIT_X_NM_VAC              = 4;
		private const int UNIT_X_NM_AIR              = 5;
		private const int UNIT_X_EV                  = 6;

		// Atmospheric environment
		protected AtmosphericEnvironment env;

		/// <summary>
		/// Air conversions use the conditions set by SetTo_ISO5011 until one of the setters below
		/// changes them.
		/// </summary>
		public Resolution()
		{
			env = new AtmosphericEnvironment();
			env.SetTo_ISO5011();
		} 

		// ---------------------------------------------------------------------

		public void SetTemperature(float Value)
		{
			env.temperature_c = Value;
		} 

		// ---------------------------------------------------------------------

		public void SetPressure(float Value)
		{
			env.pressure_hPa = Value;
		}

		// ---------------------------------------------------------------------

		public void SetRelativeHumidity(float Value)
		{
			env.relHum = Value;
		}

		// ---------------------------------------------------------------------

		/// <summary>
		/// Set the environment used for air calculations. Doesn't affect vacuum
		/// calculations.
		/// </summary>
		/// <param name="e"></param>
		public void SetEnvironment(AtmosphericEnvironment e)
		{
			// Copies the fields one by one, so later changes to e do not affect this object.
			env.temperature_c = e.temperature_c; // Celcius
			env.pressure_hPa  = e.pressure_hPa;  // hPa
			env.relHum        = e.relHum;        // %
		}

		// ---------------------------------------------------------------------

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool HasUniformResolution(Unit unit)
		{
			// Make sure unit is spectrum x-axis using
			if (!UnitProperties.IsLegalSpectrumXaxisUnit(unit))
			{
				// Units that fail this check never reach the uniform or non-uniform branches of
				// the conversions.
				throw new ArgumentException(unit.ToString() + " is not a legal x-axis unit, cannot calculate resolution");
			}

			// Special cases 
			if (unit.ToInt() == UNIT_X_INVERSE_CENTIMETERS)
			{
				// There is no change in the resolution
				return true;
			} 

			if (unit.ToInt() == UNIT_X_THZ)
			{
				// There is no change in the resolution
				return true;
			} 

			if (unit.ToInt() == UNIT_X_EV)
			{
				// There is no change in the resolution
				return true;
			}

			// Wavelength units end up here. In nm a fixed wavenumber width maps to a width that
			// changes with the position on the axis.
			return false;
		} 

		// ---------------------------------------------------------------------

		public double CalculateResolution(double resolutionInWavenr, double xAxisValue,
										  Unit otherUnit)
		{
			// Make sure unit is supported
			if (this.HasUniformResolution(otherUnit))
			{
				// In a uniform unit the resolution does not depend on the axis position, so
				// xAxisValue is ignored.
				return this.CalculateResolution(resolutionInWavenr, otherUnit);
			}
			
			// At this point the resolution is not uniform in the new unit over the 
			// complete wavelength region
			if (otherUnit.ToInt() == UNIT_X_NM_AIR)
			{
				// FTS_ConvertResolution_WaveNumber_To_nm_air
				return Module1.FTS_ConvertResolution_WaveNumber_To_nm_air(
														resolutionInWavenr,
														xAxisValue,
														env.pressure_hPa,
														env.temperature_c,
														env.relHum);
			} 

			// Only nm in air and nm in vacuum reach this point with an axis value. The air case
			// also needs the pressure, temperature and humidity in env.
			if (otherUnit.ToInt() == UNIT_X_NM_VAC)
			{
				// FTS_ConvertResolution_WaveNumber_To_nm_vac
				return Module1.FTS_ConvertResolution_WaveNumber_To_nm_vac(
															resolutionInWavenr,
															xAxisValue);
			} 

			// all other what have uniform resolution in wavenumber and would be handled by 
			// the previous if-statement
			throw new NotImplementedException("Resolution::CalculateResolution is not implemented for the unit: " +
											  otherUnit.ToString());

		}

		// ---------------------------------------------------------------------

		public double CalculateResolution(double resolutionInWavenr,
										  Unit otherUnit)
		{
			// Make sure unit is supported
			if (!this.HasUniformResolution(otherUnit))
			{
				// Wavelength units must use the overload that takes an axis position.
				throw new ArgumentException(otherUnit.ToString() + " does not have a uniform resolution, cannot calculate resolution");
			}
	
			// Special cases 
			if (otherUnit.ToInt() == UNIT_X_INVERSE_CENTIMETERS)
			{
				// There is no change in the resolution
				return resolutionInWavenr;
			} 

			if (otherUnit.ToInt() == UNIT_X_THZ)
			{
				// FTS_ConvertResolution_WaveNumber_To_THz
				return Module1.FTS_ConvertResolution_WaveNumber_To_THz(resolutionInWavenr);
			} 

			if (otherUnit.ToInt() == UNIT_X_EV)
			{
				// FTS_ConvertResolution_WaveNumber_To_eV
				return Module1.FTS_ConvertResolution_WaveNumber_To_eV(resolutionInWavenr);
			}
			
			// all other what have uniform resolution in wavenumber and would be handled by 
			// the previous if-statement
			throw new NotImplementedException("Resolution::CalculateResolution is not implemented for the unit: " +
											  otherUnit.ToString());
		}
		
		// ---------------------------------------------------------------------

		public double CalculateResolutionInWavenumber(double resolution,
													  double xAxisValue,
													  Unit currentUnit)
		{
			// Make sure unit is supported
			if (!UnitProperties.IsLegalSpectrumXaxisUnit(currentUnit))
			{
				throw new ArgumentException(currentUnit.ToString() + " is not a legal x-axis unit, cannot calculate resolution");
			}

			if (UNIT_X_NM_VAC == currentUnit.ToInt())
			{
				// Δσ[cm-1] = Δλ[nm]·1e7/λ². For example, 0.1 nm at 1000 nm gives 0.1·1e7/1e6 = 1
				// cm-1. An xAxisValue of zero divides by zero and yields infinity rather than an
				// exception.
				return (resolution * 10000000.0) / (xAxisValue * xAxisValue);
			} 

			if (UNIT_X_NM_AIR == currentUnit.ToInt())
			{
				// Same 1e7/λ² scaling as vacuum, multiplied by the refractive index of air
				// computed from env.
				return (Module1.FTS_GetRefractiveIndexOfAir(env.pressure_hPa, env.temperature_c, env.relHum) *
						(resolution * 10000000.0 ) / (xAxisValue * xAxisValue));
			} 

			// Uniform units are legal x-axis units but still land here, so callers must pick the
			// overload by HasUniformResolution.
			throw new ArgumentException("Resolution::CalculateResolutionInWavenumber(3) called with a non-wavelength unit as input parameter");
		}

		// ---------------------------------------------------------------------

		public double CalculateResolutionInWavenumber(double resolution,
													  Unit currentUnit)
		{
			Unit_X_wavenumbers unitConverter;

			// Make sure unit is supported
			if (!this.HasUniformResolution(currentUnit))
			{
				throw new ArgumentException("Resolution::CalculateResolution called with a non-uniform resolution input unit");
			}

			if (currentUnit.ToInt() == UNIT_X_INVERSE_CENTIMETERS )
			{
				return resolution;
			} 
			else if (currentUnit.ToInt() != UNIT_X_THZ &&
					 currentUnit.ToInt() != UNIT_X_EV)
			{
				throw new NotImplementedException("Resolution::CalculateResolutionInWavenumber is not implemented for the unit: " + currentUnit.ToString());
			}

			// Only THz and eV get this far. cm-1 returned earlier and every other unit threw.
			unitConverter = new Unit_X_wavenumbers();
			return unitConverter.ConvertValueTo(
											resolution,
											currentUnit.ToInt(),
											env.pressure_hPa, 
											env.temperature_c, 
											env.relHum );
		}
	}
}
