/* Stand-in for TLCCS_64.dll, the driver of the CCS line-camera spectrometers that the CCS plug-in (007) uses:
 * a simulated CCS200 (3648 pixels, factory wavelength calibration as a cubic in the pixel, 200..1000 nm) with
 * integration time (10 us..60 s), single/continuous scans (software or external trigger; the external trigger
 * input is taken as firing at the start), status flags, scan data of a few emission lines plus noise that grow
 * with the integration time (full scale 1.0, clipped = saturated), amplitude-correction factors, and user
 * wavelength calibration points (4..10; a least-squares cubic through them is the user wavelength set).
 * Built into libTLCCS_64.so beside the assemblies. */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define NUM_PIXELS 3648
#define MIN_INT_TIME 0.00001
#define MAX_INT_TIME 60.0
#define MIN_USER_POINTS 4
#define MAX_USER_POINTS 10

#define STATUS_SCAN_IDLE 0x0002
#define STATUS_SCAN_TRIGGERED 0x0004
#define STATUS_SCAN_TRANSFER 0x0010

/* VISA and driver status codes (negative = error) */
#define VI_ERROR_INV_OBJECT ((int)0xBFFF000E)
#define VI_ERROR_RSRC_NFOUND ((int)0xBFFF0011)
#define VI_ERROR_PARAMETER2 ((int)0xBFFC0002)
#define VI_ERROR_PARAMETER3 ((int)0xBFFC0003)
#define TLCCS_ERROR_SCAN_PENDING ((int)0xBFFC0901)
#define TLCCS_ERROR_NO_USER_DATA ((int)0xBFFC0902)
#define TLCCS_ERROR_INV_USER_DATA ((int)0xBFFC0903)

enum { SCAN_NONE, SCAN_SINGLE, SCAN_CONTINUOUS };

typedef struct {
    int used;
    char serial[32];
    char model[16];
    double integration_time;
    int scan;
    double scan_start;
    int user_num;
    int user_pixels[MAX_USER_POINTS];
    double user_wavelengths[MAX_USER_POINTS];
    double user_coef[4];
    unsigned seed;
} session_t;

#define MAX_SESSIONS 64
#define HANDLE_BASE 0x1000u
static session_t sessions[MAX_SESSIONS];

static const double factory_coef[4] = { 199.5, 0.2275, -1.1e-6, 0.0 };

/* emission lines (nm) and their heights at 10 ms integration time */
static const double line_nm[] = { 404.7, 435.8, 546.1, 577.0, 579.1, 696.5, 763.5, 811.5 };
static const double line_height[] = { 0.12, 0.35, 0.45, 0.15, 0.15, 0.10, 0.22, 0.18 };
#define LINE_NUM ((int)(sizeof(line_nm) / sizeof(line_nm[0])))

static session_t *get_session(unsigned vi)
{
    unsigned i = vi - HANDLE_BASE;
    return (i < MAX_SESSIONS && sessions[i].used) ? &sessions[i] : NULL;
}

static double now_s(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec * 1e-9;
}

static double poly(const double *c, double p)
{
    return c[0] + p * (c[1] + p * (c[2] + p * c[3]));
}

/* relative responsivity of the detector; the amplitude correction is its inverse */
static double responsivity(double nm)
{
    double x = (nm - 620.0) / 260.0;
    return 0.15 + 0.85 * exp(-x * x);
}

/* least-squares cubic wavelength(pixel) through n points; 0 if the system is singular */
static int fit_cubic(int n, const int *pixels, const double *wl, double *coef)
{
    double a[4][5] = { { 0 } };
    int i, j, k, r;
    for (i = 0; i < n; i++) {
        double x = pixels[i] / (double)NUM_PIXELS, pw[7];
        pw[0] = 1.0;
        for (k = 1; k < 7; k++) pw[k] = pw[k - 1] * x;
        for (j = 0; j < 4; j++) {
            for (k = 0; k < 4; k++) a[j][k] += pw[j + k];
            a[j][4] += pw[j] * wl[i];
        }
    }
    for (j = 0; j < 4; j++) {
        int best = j;
        for (r = j + 1; r < 4; r++) if (fabs(a[r][j]) > fabs(a[best][j])) best = r;
        if (fabs(a[best][j]) < 1e-12) return 0;
        for (k = 0; k < 5; k++) { double t = a[j][k]; a[j][k] = a[best][k]; a[best][k] = t; }
        for (r = 0; r < 4; r++) {
            if (r == j) continue;
            double f = a[r][j] / a[j][j];
            for (k = j; k < 5; k++) a[r][k] -= f * a[j][k];
        }
    }
    /* back to coefficients of the unscaled pixel */
    for (j = 0; j < 4; j++) coef[j] = a[j][4] / a[j][j] / pow((double)NUM_PIXELS, j);
    return 1;
}

int tlccs_init(const char *resourceName, unsigned short idQuery, unsigned short resetDevice, unsigned *vi)
{
    const char *p;
    char product[8] = "";
    int i;
    (void)idQuery; (void)resetDevice;
    if (NULL == resourceName || NULL == strstr(resourceName, "::0x1313::0x80"))
        return VI_ERROR_RSRC_NFOUND;
    for (i = 0; i < MAX_SESSIONS && sessions[i].used; i++) ;
    if (i == MAX_SESSIONS)
        return VI_ERROR_RSRC_NFOUND;
    memset(&sessions[i], 0, sizeof(session_t));
    sessions[i].used = 1;
    sessions[i].integration_time = 0.01;
    sessions[i].seed = 12345u + i;
    /* USB0::0x1313::<product>::<serial>::RAW */
    p = strstr(resourceName, "::0x1313::") + 10;
    sscanf(p, "%7[^:]::%31[^:]", product, sessions[i].serial);
    snprintf(sessions[i].model, sizeof(sessions[i].model), "%s",
             0 == strcmp(product, "0x8081") ? "CCS100" : 0 == strcmp(product, "0x8087") ? "CCS175" : "CCS200");
    *vi = HANDLE_BASE + i;
    return 0;
}

int tlccs_close(unsigned vi)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    s->used = 0;
    return 0;
}

int tlccs_identificationQuery(unsigned vi, char *manufacturerName, char *deviceName, char *serialNumber,
                              char *firmwareRevision, char *instrumentDriverRevision)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (manufacturerName) strcpy(manufacturerName, "Stand-in");
    if (deviceName) strcpy(deviceName, s->model);
    if (serialNumber) strcpy(serialNumber, s->serial);
    if (firmwareRevision) strcpy(firmwareRevision, "2.0.0");
    if (instrumentDriverRevision) strcpy(instrumentDriverRevision, "2.0.0");
    return 0;
}

int tlccs_error_message(unsigned vi, int statusCode, char *description)
{
    const char *text;
    (void)vi;
    switch (statusCode) {
    case 0: text = "Operation completed successfully."; break;
    case VI_ERROR_INV_OBJECT: text = "The given session reference is invalid."; break;
    case VI_ERROR_RSRC_NFOUND: text = "Insufficient location information or resource not present in the system."; break;
    case VI_ERROR_PARAMETER2: text = "Parameter 2 out of range."; break;
    case VI_ERROR_PARAMETER3: text = "Parameter 3 out of range."; break;
    case TLCCS_ERROR_SCAN_PENDING: text = "No scan has been started."; break;
    case TLCCS_ERROR_NO_USER_DATA: text = "No user wavelength adjustment data available."; break;
    case TLCCS_ERROR_INV_USER_DATA: text = "Invalid user wavelength adjustment data."; break;
    default: text = "Unknown status code."; break;
    }
    snprintf(description, 512, "%s", text);
    return 0;
}

int tlccs_reset(unsigned vi)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    s->scan = SCAN_NONE;
    s->integration_time = 0.01;
    return 0;
}

int tlccs_setIntegrationTime(unsigned vi, double integrationTime)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (integrationTime < MIN_INT_TIME || integrationTime > MAX_INT_TIME) return VI_ERROR_PARAMETER2;
    s->integration_time = integrationTime;
    return 0;
}

int tlccs_getIntegrationTime(unsigned vi, double *integrationTime)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    *integrationTime = s->integration_time;
    return 0;
}

static int start(unsigned vi, int scan)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    s->scan = scan;
    s->scan_start = now_s();
    return 0;
}

int tlccs_startScan(unsigned vi) { return start(vi, SCAN_SINGLE); }
int tlccs_startScanCont(unsigned vi) { return start(vi, SCAN_CONTINUOUS); }
int tlccs_startScanExtTrg(unsigned vi) { return start(vi, SCAN_SINGLE); }
int tlccs_startScanContExtTrg(unsigned vi) { return start(vi, SCAN_CONTINUOUS); }

int tlccs_getDeviceStatus(unsigned vi, int *deviceStatus)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (SCAN_NONE == s->scan)
        *deviceStatus = STATUS_SCAN_IDLE;
    else if (now_s() - s->scan_start < s->integration_time)
        *deviceStatus = STATUS_SCAN_TRIGGERED;
    else
        *deviceStatus = STATUS_SCAN_TRANSFER;
    return 0;
}

static double noise(session_t *s)
{
    return (rand_r(&s->seed) / (double)RAND_MAX) * 2.0 - 1.0;
}

/* waits for the running scan to end, then returns it; a continuous scan starts the next one */
int tlccs_getScanData(unsigned vi, double *data)
{
    session_t *s = get_session(vi);
    double wait, scale;
    int i, k;
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (SCAN_NONE == s->scan) return TLCCS_ERROR_SCAN_PENDING;
    wait = s->integration_time - (now_s() - s->scan_start);
    if (wait > 0) {
        struct timespec t = { (time_t)wait, (long)((wait - (time_t)wait) * 1e9) };
        nanosleep(&t, NULL);
    }
    scale = s->integration_time / 0.01;
    for (i = 0; i < NUM_PIXELS; i++) {
        double nm = poly(factory_coef, i), signal = 0.002;
        for (k = 0; k < LINE_NUM; k++) {
            double x = (nm - line_nm[k]) / 0.8;
            signal += scale * line_height[k] * exp(-0.5 * x * x) * responsivity(nm);
        }
        signal += 0.0015 * noise(s) + 0.01 * sqrt(signal) * noise(s);
        data[i] = signal < 0.0 ? 0.0 : signal > 1.0 ? 1.0 : signal;
    }
    if (SCAN_SINGLE == s->scan)
        s->scan = SCAN_NONE;
    else
        s->scan_start = now_s();
    return 0;
}

int tlccs_getWavelengthData(unsigned vi, short dataSet, double *wavelengthData, double *minimumWavelength,
                            double *maximumWavelength)
{
    session_t *s = get_session(vi);
    const double *c;
    int i;
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (0 == dataSet)
        c = factory_coef;
    else if (1 == dataSet) {
        if (0 == s->user_num) return TLCCS_ERROR_NO_USER_DATA;
        c = s->user_coef;
    } else
        return VI_ERROR_PARAMETER2;
    if (wavelengthData)
        for (i = 0; i < NUM_PIXELS; i++) wavelengthData[i] = poly(c, i);
    if (minimumWavelength) *minimumWavelength = poly(c, 0);
    if (maximumWavelength) *maximumWavelength = poly(c, NUM_PIXELS - 1);
    return 0;
}

int tlccs_getUserCalibrationPoints(unsigned vi, int *pixelDataArray, double *wavelengthDataArray, int *bufferLength)
{
    session_t *s = get_session(vi);
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (0 == s->user_num) return TLCCS_ERROR_NO_USER_DATA;
    memcpy(pixelDataArray, s->user_pixels, s->user_num * sizeof(int));
    memcpy(wavelengthDataArray, s->user_wavelengths, s->user_num * sizeof(double));
    *bufferLength = s->user_num;
    return 0;
}

/* stores user calibration points: pixels ascending inside the array, wavelengths ascending, and a fit that
 * rises over the whole array */
int tlccs_setWavelengthData(unsigned vi, const int *pixelDataArray, const double *wavelengthDataArray, int bufferLength)
{
    session_t *s = get_session(vi);
    double coef[4];
    int i;
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (bufferLength < MIN_USER_POINTS || bufferLength > MAX_USER_POINTS) return TLCCS_ERROR_INV_USER_DATA;
    for (i = 0; i < bufferLength; i++) {
        if (pixelDataArray[i] < 0 || pixelDataArray[i] >= NUM_PIXELS) return TLCCS_ERROR_INV_USER_DATA;
        if (i > 0 && (pixelDataArray[i] <= pixelDataArray[i - 1] || wavelengthDataArray[i] <= wavelengthDataArray[i - 1]))
            return TLCCS_ERROR_INV_USER_DATA;
    }
    if (!fit_cubic(bufferLength, pixelDataArray, wavelengthDataArray, coef)) return TLCCS_ERROR_INV_USER_DATA;
    for (i = 1; i < NUM_PIXELS; i++)
        if (poly(coef, i) <= poly(coef, i - 1)) return TLCCS_ERROR_INV_USER_DATA;
    memcpy(s->user_pixels, pixelDataArray, bufferLength * sizeof(int));
    memcpy(s->user_wavelengths, wavelengthDataArray, bufferLength * sizeof(double));
    memcpy(s->user_coef, coef, sizeof(coef));
    s->user_num = bufferLength;
    return 0;
}

int tlccs_getAmplitudeData(unsigned vi, double *amplitudeCorrectionFactors, int offset, int bufferLength, int mode)
{
    session_t *s = get_session(vi);
    int i;
    (void)mode;
    if (NULL == s) return VI_ERROR_INV_OBJECT;
    if (offset < 0 || offset >= NUM_PIXELS) return VI_ERROR_PARAMETER3;
    if (bufferLength < 0 || offset + bufferLength > NUM_PIXELS) return VI_ERROR_PARAMETER3;
    for (i = 0; i < bufferLength; i++)
        amplitudeCorrectionFactors[i] = 1.0 / responsivity(poly(factory_coef, offset + i));
    return 0;
}
