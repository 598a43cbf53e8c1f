/* Stand-in for FTSLib.dll, the native library of the Fourier-transform OSA (declared in 006_FTSCommon/src/Module1.cs
 * and 009_FTSGUI/src/Module1.cs). This header mirrors, field for field, the C# declarations of its structs
 * (006_FTSCommon/src/FTSLibTypes.cs) and enums (006_FTSCommon/src/FTSCommon/SpectrumSystemDefinitionCS.cs), and
 * declares the helpers the .c files of this folder share. */
#ifndef FTSLIB_H
#define FTSLIB_H
#include <stdint.h>
#include <stdio.h>

typedef struct spectrum_t {
    float *I, *X, *phi;
    uint32_t length, capacityI, capacityX, capacityPhi;
    int32_t xValueFormat, phiValueFormat;
    double xMin, xMax;
    float yMin, yMax;
    int32_t xAxisUnit, yAxisUnit, type;
    float resolution;
    uint32_t date, time, utcTime;
    float temperature, pressure, relativeHumidity;
    int32_t airMeasureOptions;
    uint32_t averageNum;
    uint16_t adcBitCount, gainLevel;
    char name[256], comment[1024], instrumentSerial[64];
    double opdMin, opdMax, samplingDistance_cm;
    float apodizationPowerCompensation, interferogramOffset;
    int32_t apodisation, zeroFillFactor, resolutionMode, sensitivityMode, smoothType;
    int32_t smoothParam[2];
    float gain[2];
    double xMinWavenr, xMaxWavenr;
    double integrationTime_s;
    int32_t triggerMode;
} spectrum_t;

typedef struct complex_f { float re, im; } complex_f;
typedef struct fts_instrument_t { char serial[64]; char rest[1008 - 64]; } fts_instrument_t;
typedef struct acquisition_option_t {
    uint16_t interferogramSmoothParameter0, interferogramSmoothParameter1, interferogramSmoothType;
    uint8_t cutInterferogram;
    double cutMinOPD_cm, cutMaxOPD_cm;
    uint16_t spectrumSmoothType, spectrumSmoothParameter0, spectrumSmoothParameter1;
    double minWavenumber, maxWavenumber;
    uint8_t readTemperature, readPressure, readRelativeHumidity;
    double temperature, pressure, relativeHumidity;
    uint16_t interferogramSmoothParameter2, interferogramSmoothParameter3, spectrumSmoothParameter2, spectrumSmoothParameter3;
    uint16_t apodisationType, resolutionMode, sensitivityMode, zeroFillFactor, phaseCorrectionType;
    int32_t averageNum;
    uint8_t rollingAverage, autoGain, singleGain;
    uint32_t acquisitionInterval_ms, airMeasureOption;
} acquisition_option_t;
typedef struct autostore_option_t {
    uint8_t enabled;
    int32_t fileFormat;
    uint32_t filesPerSubDirectory;
    int32_t xAxisUnit, yAxisUnit;
    char directory[260], filePrefix[64], fileSuffix[64];
} autostore_option_t;
typedef struct acquisition_buffer_t { uint32_t length; } acquisition_buffer_t;
typedef struct FTSData { uint16_t spectrometerNum; } FTSData;
typedef struct FTSTraceData { spectrum_t *spectrum; } FTSTraceData;
typedef struct peak_t { float position, value, fwhm, leftPt_3dB, rightPt_3dB; } peak_t;
typedef struct valley_t { float position, lowestPoint, fwhm, leftPt_3dB, rightPt_3dB; } valley_t;
typedef struct virtual_source_parameter_t { double centerWavelength_nm, fwhm_nm, peakAmplitude; } virtual_source_parameter_t;

typedef enum math_operator { add_lin, subtract_lin, add_log, subtract_log, MATH_POWER, OPERATOR_EXP, OPERATOR_SQRT } math_operator;
typedef enum STITCH_OPTION { STITCH_KEEP_ORIGINALS, STITCH_AVERAGE } STITCH_OPTION;
typedef enum SpectrumType { TYPE_INTERFEROGRAM, TYPE_EMISSION, TYPE_TRANSMITTANCE, TYPE_ABSORBANCE, TYPE_REFLECTANCE,
    TYPE_KUBELKA_MUNK, TYPE_LOG_1_R, TYPE_INTERFEROGRAM_ENVELOPE, SPECT_SPECTRUM_FILE } SpectrumType;
typedef enum ValueFormat { VALUE_FORMAT_NULL, VALUE_FORMAT_MIN_MAX, VALUE_FORMAT_ARRAY, VALUE_FORMAT_NEW_AXIS } ValueFormat;
typedef enum SPECTRUM_FILE_FORMAT { FILEFORMAT_UNDEFINED = -1, SPEC_FILE_FORMAT_SPC, SPEC_FILE_FORMAT_CSV, SPEC_FILE_FORMAT_SPF2,
    SPEC_FILE_FORMAT_TXT, SPEC_FILE_FORMAT_MAT_V5, SPEC_FILE_FORMAT_JDX, SPEC_FILE_FORMAT_XML, SPEC_FILE_FORMAT_CSV_ZIP,
    SPEC_FILE_FORMAT_TXT_ZIP, SPEC_FILE_FORMAT_UNKNOWN } SPECTRUM_FILE_FORMAT;

/* Return codes (FTSConstants.RlibStatus on the C# side). */
enum { FTSLIB_RESULT_OK = 0, FTSLIB_NULL_POINTER, FTSLIB_INVALID_ARGUMENT, FTSLIB_OUT_OF_MEMORY, FTSLIB_FILE_ERROR,
    FTSLIB_NO_DATA_ABOVE_THRESHOLD, FTSLIB_UNSUPPORTED_UNIT, FTSLIB_FIT_FAILED };

/* Unit codes (Unit.Create in TLSUnits.cs). */
enum { X_CM = 1, X_WAVENUMBER, X_THZ, X_NM_VAC, X_NM_AIR, X_EV, X_INDEX };
enum { Y_DBM = 0x8003, Y_DBM_NORM, Y_MW, Y_MW_NORM, Y_DB = 0x800E };

/* ftsunits.c: any x unit <-> wavenumber (cm^-1) in the air of (hPa, degC, %RH); -1 for an unknown unit. */
double fts_to_wn(double v, int unit, double p, double t, double rh);
double fts_from_wn(double wn, int unit, double p, double t, double rh);
/* y value in linear power (mW) whatever the y unit; 1 if the unit is logarithmic. */
int fts_is_log(int yunit);
double fts_lin(double y, int yunit);

/* ftsmath.c */
double fts_x(const spectrum_t *s, uint32_t i);                   /* x of sample i */
double fts_xi(const float *x, uint32_t n, uint32_t opt, uint32_t i); /* x of sample i of a raw array */
double fts_spacing(const spectrum_t *s, uint32_t i, double res, double *share); /* spacing at i, share of a bandwidth */
double fts_y_at(const spectrum_t *s, double x);                  /* y linearly interpolated at x */
int fts_resize(spectrum_t *s, uint32_t n, int withX, int withPhi); /* grow arrays (malloc heap), set length */
void fts_limits(spectrum_t *s);                                  /* yMin/yMax (and xMin/xMax from an x array) */
void fts_view(spectrum_t *s, float *x, float *y, uint32_t n, int xunit, int yunit, uint32_t opt); /* raw arrays as a spectrum */
int fts_polyfit(const double *x, const double *y, const double *w, int n, int order, double *c);
int FTS_CopySpectrumProperties(spectrum_t *dst, const spectrum_t *src);
int FTS_CopySpectrum(spectrum_t *dst, spectrum_t *src);
int FTS_Smooth(spectrum_t *s, int type, int p1, int p2, uint32_t start, uint32_t stop);

/* ftsfourier.c: in-place complex FFT of n = 2^k points (re, im interleaved); sign -1 forward, +1 inverse (unscaled). */
void fts_fft(double *c, uint32_t n, int sign);
uint32_t FTS_GetNearestHigherPowerOfTwo(uint32_t n);

/* ftsinstrument.c: appends one line (printf format) to the library's trace log (FTS_GetTraceLog). */
void fts_log(const char *fmt, ...);
int FTS_WriteSpectrum(spectrum_t *s, char *path, int fmt);
int FTS_CalculateSpectrum_ext(spectrum_t *ig, spectrum_t *out, fts_instrument_t *instr, acquisition_option_t *opt, acquisition_buffer_t *buf);

#endif
