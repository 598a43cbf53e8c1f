/* Stand-in for FTSLib.dll (see ftslib.h): unit and resolution conversions of values and of whole spectra
 * (wavenumber cm^-1, nm in vacuum, nm in air, THz, eV; mW/dBm; absolute power/power density). The refractive
 * index of air is Edlen's formula as updated by Birch and Downs (1993/94), with water vapour from the relative
 * humidity (Buck's saturation pressure). */
#include <math.h>
#include <stdlib.h>
#include "ftslib.h"

#define C_THZ 0.0299792458    /* THz per cm^-1 */
#define HC_EV 1.23984198e-4   /* eV per cm^-1 */
#define REF_WN (1e7 / 632.991) /* HeNe reference line, for the index of air without a wavelength */

/* n of air at vacuum wavenumber wn (cm^-1), pressure p (hPa), temperature t (degC), relative humidity rh (%). */
static double n_air(double wn, double p, double t, double rh)
{
    double s2 = wn * wn * 1e-8, pa = p * 100; /* (1/um)^2, Pa */
    double ns = (8342.54 + 2406147 / (130 - s2) + 15998 / (38.9 - s2)) * 1e-8;
    double ntp = ns * pa * (1 + 1e-8 * (0.601 - 0.00972 * t) * pa) / (96095.43 * (1 + 0.003661 * t));
    double f = rh / 100 * 611.21 * exp((18.678 - t / 234.5) * (t / (257.14 + t)));
    return 1 + ntp - f * (3.7345 - 0.0401 * s2) * 1e-10;
}

double fts_to_wn(double v, int unit, double p, double t, double rh)
{
    int i;
    double wn;
    switch (unit) {
    case X_WAVENUMBER: return v;
    case X_THZ: return v / C_THZ;
    case X_NM_VAC: return 1e7 / v;
    case X_EV: return v / HC_EV;
    case X_NM_AIR: /* lambda_vac = n(lambda_vac) lambda_air: a few fixed-point steps */
        for (wn = 1e7 / v, i = 0; i < 4; i++) wn = 1e7 / (v * n_air(wn, p, t, rh));
        return wn;
    }
    return -1;
}

double fts_from_wn(double wn, int unit, double p, double t, double rh)
{
    switch (unit) {
    case X_WAVENUMBER: return wn;
    case X_THZ: return wn * C_THZ;
    case X_NM_VAC: return 1e7 / wn;
    case X_NM_AIR: return 1e7 / (wn * n_air(wn, p, t, rh));
    case X_EV: return wn * HC_EV;
    }
    return -1;
}

double FTS_GetRefractiveIndexOfAir(double p, double t, double rh) { return n_air(REF_WN, p, t, rh); }
double FTS_Convert_WaveNumber_To_nm_vac(double wn) { return fts_from_wn(wn, X_NM_VAC, 0, 0, 0); }
double FTS_Convert_nm_vac_To_WaveNumber(double nm) { return fts_to_wn(nm, X_NM_VAC, 0, 0, 0); }
double FTS_Convert_WaveNumber_To_nm_air(double wn, double p, double t, double rh) { return fts_from_wn(wn, X_NM_AIR, p, t, rh); }
double FTS_Convert_nm_air_To_WaveNumber(double nm, double p, double t, double rh) { return fts_to_wn(nm, X_NM_AIR, p, t, rh); }
double FTS_Convert_WaveNumber_To_THz(double wn) { return fts_from_wn(wn, X_THZ, 0, 0, 0); }
double FTS_Convert_THz_To_WaveNumber(double f) { return fts_to_wn(f, X_THZ, 0, 0, 0); }
double FTS_Convert_WaveNumber_To_eV(double wn) { return fts_from_wn(wn, X_EV, 0, 0, 0); }
double FTS_Convert_eV_To_WaveNumber(double e) { return fts_to_wn(e, X_EV, 0, 0, 0); }
double FTS_Convert_nm_vac_To_eV(double nm) { return fts_from_wn(fts_to_wn(nm, X_NM_VAC, 0, 0, 0), X_EV, 0, 0, 0); }
double FTS_Convert_nm_air_To_eV(double nm, double p, double t, double rh) { return fts_from_wn(fts_to_wn(nm, X_NM_AIR, p, t, rh), X_EV, 0, 0, 0); }

/* Resolution dwn (cm^-1) at wavelength nm: dlambda = dwn lambda^2 / 1e7 (in air divided by n, the inverse of
 * Resolution.CalculateResolutionInWavenumber). */
double FTS_ConvertResolution_WaveNumber_To_nm_vac(double dwn, double nm) { return dwn * nm * nm / 1e7; }
double FTS_ConvertResolution_WaveNumber_To_nm_air(double dwn, double nm, double p, double t, double rh)
{
    return dwn * nm * nm / (1e7 * FTS_GetRefractiveIndexOfAir(p, t, rh));
}
double FTS_ConvertResolution_WaveNumber_To_eV(double dwn) { return dwn * HC_EV; }
double FTS_ConvertResolution_WaveNumber_To_THz(double dwn) { return dwn * C_THZ; }

int fts_is_log(int u) { return u == Y_DBM || u == Y_DBM_NORM || u == Y_DB || u == 0x800D || u == 0x8012 || u == 0x8014; }

double fts_lin(double y, int u)
{
    if (u == Y_DBM || u == Y_DBM_NORM || u == Y_DB) return pow(10, y / 10);
    return fts_is_log(u) ? pow(10, y) : y;
}

/* x axis of s into unit `to` (through wavenumbers, in the spectrum's own air); a reciprocal change makes an x
 * array. density: y is a power density, rescaled by |dx_old/dx_new|. */
static int convert_x(spectrum_t *s, int to, int density)
{
    uint32_t i, n;
    double p, t, rh;
    if (!s) return FTSLIB_NULL_POINTER;
    if (s->xAxisUnit == to) return FTSLIB_RESULT_OK;
    p = s->pressure, t = s->temperature, rh = s->relativeHumidity, n = s->length;
    if (fts_to_wn(1000, s->xAxisUnit, p, t, rh) < 0 || fts_from_wn(1000, to, p, t, rh) < 0) return FTSLIB_UNSUPPORTED_UNIT;
    if (s->xValueFormat != VALUE_FORMAT_ARRAY) {
        if (fts_resize(s, n, 1, 0)) return FTSLIB_OUT_OF_MEMORY;
        for (i = 0; i < n; i++) s->X[i] = (float)(s->xMin + (n > 1 ? i * (s->xMax - s->xMin) / (n - 1) : 0));
        s->xValueFormat = VALUE_FORMAT_ARRAY;
    }
    for (i = 0; i < n; i++) {
        double x = s->X[i], nx = fts_from_wn(fts_to_wn(x, s->xAxisUnit, p, t, rh), to, p, t, rh), h = fabs(x) * 1e-6 + 1e-9;
        if (density) {
            double d = fabs((fts_from_wn(fts_to_wn(x + h, s->xAxisUnit, p, t, rh), to, p, t, rh) - nx) / h);
            s->I[i] = (float)(fts_is_log(s->yAxisUnit) ? s->I[i] - 10 * log10(d) : s->I[i] / d);
        }
        s->X[i] = (float)nx;
    }
    s->xAxisUnit = to;
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}

int FTS_ConvertSpectrum_To_nm_vac(spectrum_t *s, uint8_t density) { return convert_x(s, X_NM_VAC, density); }
int FTS_ConvertSpectrum_To_nm_air(spectrum_t *s, uint8_t density) { return convert_x(s, X_NM_AIR, density); }
int FTS_ConvertSpectrum_To_WaveNumber(spectrum_t *s, uint8_t density) { return convert_x(s, X_WAVENUMBER, density); }
int FTS_ConvertSpectrum_To_THz(spectrum_t *s, uint8_t density) { return convert_x(s, X_THZ, density); }
int FTS_ConvertSpectrum_To_eV(spectrum_t *s, uint8_t density) { return convert_x(s, X_EV, density); }

/* y between mW and dBm (density: the normalized units, per x unit). */
static int convert_y(spectrum_t *s, int toLog, int density)
{
    uint32_t i;
    if (!s) return FTSLIB_NULL_POINTER;
    if (s->yAxisUnit < Y_DBM || s->yAxisUnit > Y_MW_NORM) return FTSLIB_UNSUPPORTED_UNIT;
    if (fts_is_log(s->yAxisUnit) != toLog)
        for (i = 0; i < s->length; i++)
            s->I[i] = (float)(toLog ? 10 * log10(s->I[i] > 0 ? s->I[i] : 1e-15) : fts_lin(s->I[i], s->yAxisUnit));
    s->yAxisUnit = toLog ? (density ? Y_DBM_NORM : Y_DBM) : (density ? Y_MW_NORM : Y_MW);
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}
int FTS_ConvertSpectrum_To_dBm(spectrum_t *s, uint8_t density) { return convert_y(s, 1, density); }
int FTS_ConvertSpectrum_To_mW(spectrum_t *s, uint8_t density) { return convert_y(s, 0, density); }

/* Absolute power per sample <-> power density per x unit: divide (multiply) by the bandwidth that a sample stands for
 * in x units (its spacing over its share of the resolution bandwidth, fts_spacing), as the optical power counts it. */
static int power_mode(spectrum_t *s, int density)
{
    uint32_t i, n;
    double share;
    if (!s) return FTSLIB_NULL_POINTER;
    n = s->length;
    if (n < 2) return FTSLIB_INVALID_ARGUMENT;
    if (s->yAxisUnit < Y_DBM || s->yAxisUnit > Y_MW_NORM) return FTSLIB_UNSUPPORTED_UNIT;
    if ((s->yAxisUnit == Y_DBM_NORM || s->yAxisUnit == Y_MW_NORM) == density) return FTSLIB_RESULT_OK;
    for (i = 0; i < n; i++) {
        double dx = fts_spacing(s, i, s->resolution, &share), f = density ? share / dx : dx / share;
        s->I[i] = (float)(fts_is_log(s->yAxisUnit) ? s->I[i] + 10 * log10(f) : s->I[i] * f);
    }
    s->yAxisUnit = fts_is_log(s->yAxisUnit) ? (density ? Y_DBM_NORM : Y_DBM) : (density ? Y_MW_NORM : Y_MW);
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}
int FTS_ConvertSpectrum_To_PowerDensity(spectrum_t *s) { return power_mode(s, 1); }
int FTS_ConvertSpectrum_To_AbsolutePower(spectrum_t *s) { return power_mode(s, 0); }
