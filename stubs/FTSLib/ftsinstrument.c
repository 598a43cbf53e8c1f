/* Stand-in for FTSLib.dll (see ftslib.h): the instrument side. It answers as one connected OSA202 (slot 0) and makes
 * virtual spectrometers on request (slots up to 7; slot 7 also holds instrument description files). An instrument
 * sees a light source (a list of lines: centre wavelength, FWHM, peak amplitude in mW; the connected one a 0.1 mW
 * laser at 1550 nm), scans an interferogram of it on a worker thread (OPD step = reference wavelength / 4, 32768 or
 * 131072 points by resolution mode, detector 1 uW/count, gain, 24-bit ADC, noise by sensitivity mode) and makes its
 * spectrum with FTS_CalculateSpectrum_ext, calibrated by the power scale parameter (9, x10000 uW/count) to mW.
 * Results are reported through the caller's callback (specIndex, 1 = interferogram / 2 = spectrum, status 0 = ok).
 * Also the properties, acquisition and auto-store options, persistent parameters, firmware update from an ELF
 * file, and the library's trace log, to which every call here appends a line. */
#include <math.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include "ftslib.h"

#define SLOTS 8
#define PARAMS 64
#define PARAM_POWER_SCALE 9
#define REF_NM 632.991
#define ADC_BITS 24
#define LOG_LINES 512
#define DARK 512 /* ADC counts without light */

typedef void (*fts_callback)(uint16_t specIndex, uint32_t updatedSpec, uint32_t statusCode);

typedef struct instrument {
    int present, open, isVirtual, model; /* model: OSAType code (1..5, virtual 256 * k) */
    char firmware[64];
    uint32_t param[PARAMS], calibrationDate;
    int nsrc;
    virtual_source_parameter_t src[64];
    acquisition_option_t opt;
    autostore_option_t store[2]; /* [0] spectra, [1] interferograms */
    int cycleCounting, coherence;
    uint32_t stored;
    spectrum_t igram, spec;
    int hasIgram, hasSpec, saturated, mono;
    double p2p, p2pPos, wm[2], cl[2];   /* wavelength meter (1/m) and coherence length (cm): value, error */
    uint32_t resultDate, resultTime;
    uint32_t igrams; double acqTime_s, data_MB;
    unsigned gen, seed;                 /* gen changes to stop a running acquisition */
    fts_callback cb;
} instrument;

static instrument g_in[SLOTS];
static fts_instrument_t g_data[SLOTS];
static FTSData g_fts;
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER, g_loglock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t g_once = PTHREAD_ONCE_INIT;
static const double g_gains[] = { 1, 2, 4, 8, 16 };
static const double g_range_nm[6][2] = { { 0, 0 }, { 350, 1100 }, { 600, 1700 }, { 1000, 2500 }, { 1000, 3300 }, { 1500, 5000 } };
#define RANGE(in) g_range_nm[(in)->model % 256 ? (in)->model : (in)->model / 256]
static char g_log[LOG_LINES][192];
static unsigned g_logn, g_logseq;

void fts_log(const char *fmt, ...)
{
    struct timespec ts;
    struct tm t;
    va_list ap;
    char *line;
    clock_gettime(CLOCK_REALTIME, &ts);
    localtime_r(&ts.tv_sec, &t);
    pthread_mutex_lock(&g_loglock);
    line = g_log[g_logn++ % LOG_LINES];
    snprintf(line, 32, "%05u %02d:%02d:%02d.%03ld ", ++g_logseq % 100000, t.tm_hour, t.tm_min, t.tm_sec, ts.tv_nsec / 1000000);
    va_start(ap, fmt);
    vsnprintf(line + strlen(line), sizeof g_log[0] - strlen(line), fmt, ap);
    va_end(ap);
    pthread_mutex_unlock(&g_loglock);
}

/* The whole log, oldest line first, '\n' after each line; the oldest lines are left out if it does not fit. */
int FTS_GetTraceLog(char *buf, uint32_t size)
{
    unsigned first, i;
    size_t len = 0, need = 0;
    if (!buf) return FTSLIB_NULL_POINTER;
    if (!size) return FTSLIB_INVALID_ARGUMENT;
    pthread_mutex_lock(&g_loglock);
    first = g_logn > LOG_LINES ? g_logn - LOG_LINES : 0;
    for (i = g_logn; i > first && need + strlen(g_log[(i - 1) % LOG_LINES]) + 1 < size; i--)
        need += strlen(g_log[(i - 1) % LOG_LINES]) + 1;
    for (; i < g_logn; i++) len += sprintf(buf + len, "%s\n", g_log[i % LOG_LINES]);
    buf[len] = 0;
    pthread_mutex_unlock(&g_loglock);
    return FTSLIB_RESULT_OK;
}

static void date_time(uint32_t *date, uint32_t *tim, uint32_t *utc)
{
    struct timespec ts;
    struct tm t;
    clock_gettime(CLOCK_REALTIME, &ts);
    localtime_r(&ts.tv_sec, &t);
    *date = (t.tm_year + 1900) * 10000 + (t.tm_mon + 1) * 100 + t.tm_mday;
    *tim = t.tm_hour * 1000000 + t.tm_min * 10000 + t.tm_sec * 100 + ts.tv_nsec / 10000000;
    gmtime_r(&ts.tv_sec, &t);
    if (utc) *utc = t.tm_hour * 1000000 + t.tm_min * 10000 + t.tm_sec * 100 + ts.tv_nsec / 10000000;
}

static void default_options(instrument *in)
{
    memset(&in->opt, 0, sizeof in->opt);
    in->opt.readTemperature = in->opt.readPressure = in->opt.readRelativeHumidity = 1;
    in->opt.temperature = 20, in->opt.pressure = 1013.25, in->opt.relativeHumidity = 0;
    in->opt.apodisationType = 6, in->opt.zeroFillFactor = 1, in->opt.sensitivityMode = 1, in->opt.autoGain = 1, in->opt.averageNum = 1;
    /* spectra cover the whole range of the model */
    in->opt.minWavenumber = 1e7 / RANGE(in)[1], in->opt.maxWavenumber = 1e7 / RANGE(in)[0];
}

static void default_autostore(instrument *in)
{
    int k;
    memset(in->store, 0, sizeof in->store);
    for (k = 0; k < 2; k++) {
        in->store[k].fileFormat = SPEC_FILE_FORMAT_CSV, in->store[k].filesPerSubDirectory = 1000;
        in->store[k].xAxisUnit = X_NM_VAC, in->store[k].yAxisUnit = Y_DBM;
        strcpy(in->store[k].filePrefix, k ? "Interferogram_" : "Spectrum_");
    }
}

static void make_instrument(int i, int model, const char *serial, const char *firmware, int isVirtual)
{
    instrument *in = &g_in[i];
    memset(in, 0, sizeof *in);
    in->present = in->open = 1, in->isVirtual = isVirtual, in->model = model, in->seed = 12345u + i;
    snprintf(g_data[i].serial, sizeof g_data[i].serial, "%s", serial);
    snprintf(in->firmware, sizeof in->firmware, "%s", firmware);
    in->param[PARAM_POWER_SCALE] = 10000, in->calibrationDate = 20190612;
    default_options(in);
    default_autostore(in);
}

static void setup(void)
{
    make_instrument(0, 2, "M00312345", "2.1.3", 0);
    g_in[0].nsrc = 1, g_in[0].src[0].centerWavelength_nm = 1550, g_in[0].src[0].fwhm_nm = 0.01, g_in[0].src[0].peakAmplitude = 0.1;
}

static int count_present(void)
{
    int n = 0;
    while (n < SLOTS && g_in[n].present) n++;
    return n;
}

/* The instrument at index i, or NULL (locks nothing). */
static instrument *inst(unsigned i)
{
    pthread_once(&g_once, setup);
    return i < SLOTS && g_in[i].present ? &g_in[i] : NULL;
}

static double gauss(unsigned *seed)
{
    double u = (rand_r(seed) + 1.0) / (RAND_MAX + 2.0), v = (rand_r(seed) + 1.0) / (RAND_MAX + 2.0);
    return sqrt(-2 * log(u)) * cos(2 * M_PI * v);
}

/* One scan of instrument i into ig and sp (both owned by the caller); returns a driver status code. */
static int measure(int i, spectrum_t *ig, spectrum_t *sp, instrument *cfg)
{
    static const double sensFactor[4] = { 2, 1, 4, 8 };
    uint32_t n = cfg->opt.resolutionMode ? 131072 : 32768, k, j, i0 = 0, i1;
    double dx = REF_NM * 1e-7 / 4, snyq = 1 / (2 * dx), dc = 0, g, full = (1 << ADC_BITS) - 1, lo, hi, scale;
    double noise = 2 / sqrt(sensFactor[cfg->opt.sensitivityMode & 3]);
    const double *range = g_range_nm[cfg->model % 256 ? cfg->model : cfg->model / 256];
    spectrum_t view;
    float *y;
    int e;
    if (fts_resize(ig, n, 0, 0)) return FTSLIB_OUT_OF_MEMORY;
    y = ig->I;
    for (j = 0; j < n; j++) y[j] = 0;
    for (k = 0; k < (uint32_t)cfg->nsrc; k++) { /* each line: a Gaussian of its FWHM, height = its amplitude */
        double l = cfg->src[k].centerWavelength_nm, s0 = 1e7 / l, ds = cfg->src[k].fwhm_nm * 1e7 / (l * l);
        double a = cfg->src[k].peakAmplitude * 1000, f = ds * n * dx * sqrt(M_PI / (4 * M_LN2)), xmax;
        if (l <= 0 || s0 >= snyq || a <= 0) continue;
        a *= f > 1 ? f : 1, dc += a;
        xmax = ds > 0 ? sqrt(4 * M_LN2 * 21) / (M_PI * ds) : 1e30; /* envelope below 1e-9 past this OPD */
        for (j = 0; j < n; j++) {
            double x = ((double)j - n / 2) * dx;
            if (fabs(x) < xmax) y[j] += (float)(a * cos(2 * M_PI * s0 * x) * exp(-pow(M_PI * ds * x, 2) / (4 * M_LN2)));
        }
    }
    g = g_gains[cfg->opt.singleGain]; /* auto gain: the highest that keeps the ZPD (2 dc) below full scale */
    if (cfg->opt.autoGain) for (g = 1, k = 0; k < 5; k++) if (2 * dc * g_gains[k] + DARK + 8 * noise < full) g = g_gains[k];
    for (j = 0; j < n; j++) {
        double v = (y[j] + dc) * g + DARK + noise * gauss(&cfg->seed);
        if (v < 0 || v > full) cfg->saturated = 1, v = v < 0 ? 0 : full;
        y[j] = (float)v;
    }
    ig->type = TYPE_INTERFEROGRAM, ig->xAxisUnit = X_CM, ig->yAxisUnit = 0x8002, ig->xValueFormat = VALUE_FORMAT_MIN_MAX;
    ig->phiValueFormat = VALUE_FORMAT_NULL;
    ig->xMin = ig->opdMin = -(double)(n / 2) * dx, ig->xMax = ig->opdMax = (double)(n / 2 - 1) * dx, ig->samplingDistance_cm = dx;
    lo = 1e7 / range[1], hi = 1e7 / range[0];
    if (cfg->opt.maxWavenumber > cfg->opt.minWavenumber && cfg->opt.minWavenumber > 0) lo = cfg->opt.minWavenumber, hi = cfg->opt.maxWavenumber;
    ig->xMinWavenr = lo, ig->xMaxWavenr = hi;
    ig->apodisation = cfg->opt.apodisationType, ig->zeroFillFactor = cfg->opt.zeroFillFactor, ig->resolutionMode = cfg->opt.resolutionMode, ig->sensitivityMode = cfg->opt.sensitivityMode;
    ig->smoothType = cfg->opt.spectrumSmoothType, ig->smoothParam[0] = cfg->opt.spectrumSmoothParameter0, ig->smoothParam[1] = cfg->opt.spectrumSmoothParameter1;
    ig->temperature = (float)(cfg->opt.readTemperature ? 23.5 : cfg->opt.temperature);
    ig->pressure = (float)(cfg->opt.readPressure ? 1013.25 : cfg->opt.pressure);
    ig->relativeHumidity = (float)(cfg->opt.readRelativeHumidity ? 40 : cfg->opt.relativeHumidity);
    ig->adcBitCount = ADC_BITS, ig->gain[0] = (float)g, ig->averageNum = 1;
    for (k = 0; k < 5; k++) if (g_gains[k] == g) ig->gainLevel = (uint16_t)k;
    date_time(&ig->date, &ig->time, &ig->utcTime);
    snprintf(ig->instrumentSerial, sizeof ig->instrumentSerial, "%s", g_data[i].serial);
    snprintf(ig->name, sizeof ig->name, "Interferogram %u", cfg->igrams + 1);
    if (cfg->opt.interferogramSmoothType)
        FTS_Smooth(ig, cfg->opt.interferogramSmoothType, cfg->opt.interferogramSmoothParameter0, cfg->opt.interferogramSmoothParameter1, 0, n - 1);
    fts_limits(ig);
    view = *ig, i1 = n - 1;
    if (cfg->opt.cutInterferogram && cfg->opt.cutMaxOPD_cm > cfg->opt.cutMinOPD_cm) { /* spectrum of the cut part only */
        i0 = (uint32_t)fmax(0, ceil((cfg->opt.cutMinOPD_cm - ig->xMin) / dx)), i1 = (uint32_t)fmin(n - 1, floor((cfg->opt.cutMaxOPD_cm - ig->xMin) / dx));
        if (i1 < i0 + 8) i1 = i0 + 8 < n ? i0 + 8 : n - 1;
        view.I += i0, view.length = i1 - i0 + 1, view.xMin += i0 * dx, view.xMax = view.xMin + (view.length - 1) * dx;
    }
    if ((e = FTS_CalculateSpectrum_ext(&view, sp, &g_data[i], &cfg->opt, NULL))) return 0x121; /* OSA2_ERROR_CALCSPEC_FAILED */
    scale = cfg->param[PARAM_POWER_SCALE] / 1e7 / g; /* counts -> mW */
    for (j = 0; j < sp->length; j++) sp->I[j] = (float)(sp->I[j] * scale);
    sp->yAxisUnit = Y_MW;
    snprintf(sp->name, sizeof sp->name, "Spectrum %u", cfg->igrams + 1);
    fts_limits(sp);
    cfg->p2p = ig->yMax - ig->yMin, cfg->p2pPos = ig->xMin + (n / 2) * dx;
    { /* wavelength meter and coherence length from the strongest line */
        uint32_t m = 0, l, r;
        double step = sp->length > 1 ? (sp->xMax - sp->xMin) / (sp->length - 1) : 1, d = 0, half;
        for (j = 1; j < sp->length; j++) if (sp->I[j] > sp->I[m]) m = j;
        if (m > 0 && m + 1 < sp->length) {
            double a = sp->I[m - 1], b = sp->I[m], c = sp->I[m + 1];
            if (a - 2 * b + c != 0) d = 0.5 * (a - c) / (a - 2 * b + c);
        }
        half = sp->I[m] / 2;
        for (l = m; l > 0 && sp->I[l] > half; l--);
        for (r = m; r + 1 < sp->length && sp->I[r] > half; r++);
        cfg->wm[0] = (sp->xMin + (m + d) * step) * 100, cfg->wm[1] = step * 50;
        cfg->cl[0] = 1 / (fmax(r - l, 1) * step), cfg->cl[1] = cfg->cl[0] / fmax(r - l, 1);
        cfg->mono = r - l <= 8;
        cfg->resultDate = ig->date, cfg->resultTime = ig->time;
    }
    cfg->igrams++, cfg->data_MB += n * 4 / 1e6;
    return 0;
}

/* Files go to the directory as the program gives it (Windows separators allowed), named prefix, number, suffix and the
 * format's extension. */
static void autostore(instrument *cfg, int kind, spectrum_t *s)
{
    static const char *ext[] = { ".spc", ".csv", ".spf2", ".txt", ".mat", ".jdx", ".xml", ".csv.zip", ".txt.zip" };
    autostore_option_t *o = &cfg->store[kind];
    size_t n = strlen(o->directory);
    char path[512], *c;
    if (!o->enabled) return;
    snprintf(path, sizeof path, "%s%s%s%05u%s%s", o->directory, n && !strchr("/\\", o->directory[n - 1]) ? "/" : "", o->filePrefix,
             cfg->stored++, o->fileSuffix, o->fileFormat >= 0 && o->fileFormat < 9 ? ext[o->fileFormat] : "");
    for (c = path; *c; c++) if (*c == '\\') *c = '/';
    fts_log("auto-store %s -> %s: %d", kind ? "interferogram" : "spectrum", path, FTS_WriteSpectrum(s, path, o->fileFormat));
}

typedef struct job { int index, continuous; unsigned gen; } job;

static void *acquire(void *arg)
{
    job jb = *(job *)arg;
    instrument *in = &g_in[jb.index], cfg;
    free(arg);
    for (;;) {
        static const double sensFactor[4] = { 2, 1, 4, 8 };
        spectrum_t ig, sp, old[2];
        struct timespec t0, t1;
        double scan_s, used;
        fts_callback cb;
        int st;
        memset(&ig, 0, sizeof ig), memset(&sp, 0, sizeof sp);
        clock_gettime(CLOCK_MONOTONIC, &t0);
        pthread_mutex_lock(&g_lock);
        cfg = *in;
        cfg.saturated = 0;
        pthread_mutex_unlock(&g_lock);
        st = measure(jb.index, &ig, &sp, &cfg);
        scan_s = 0.1 * (cfg.opt.resolutionMode ? 4 : 1) * sensFactor[cfg.opt.sensitivityMode & 3];
        clock_gettime(CLOCK_MONOTONIC, &t1);
        used = (t1.tv_sec - t0.tv_sec) + (t1.tv_nsec - t0.tv_nsec) * 1e-9;
        if (used < scan_s) usleep((useconds_t)((scan_s - used) * 1e6));
        if (!st) autostore(&cfg, 1, &ig), autostore(&cfg, 0, &sp);
        pthread_mutex_lock(&g_lock);
        if (in->gen != jb.gen) { pthread_mutex_unlock(&g_lock); free(ig.I), free(sp.I), free(sp.phi); break; }
        old[0] = in->igram, old[1] = in->spec;
        in->igram = ig, in->hasIgram = 1, in->saturated = cfg.saturated, in->p2p = cfg.p2p, in->p2pPos = cfg.p2pPos;
        in->igrams = cfg.igrams, in->data_MB = cfg.data_MB, in->acqTime_s += scan_s, in->seed = cfg.seed, in->stored = cfg.stored;
        if (in->opt.autoGain) in->opt.singleGain = ig.gainLevel; /* the gain level in use, as the device reports it */
        if (!st) {
            in->spec = sp, in->hasSpec = 1, in->mono = cfg.mono, in->resultDate = cfg.resultDate, in->resultTime = cfg.resultTime;
            memcpy(in->wm, cfg.wm, sizeof in->wm), memcpy(in->cl, cfg.cl, sizeof in->cl);
        } else old[1] = sp;
        cb = in->cb;
        pthread_mutex_unlock(&g_lock);
        free(old[0].I), free(old[1].I), free(old[1].X), free(old[1].phi);
        fts_log("%s acquisition %u: %u points, %s%s", jb.continuous ? "continuous" : "single", cfg.igrams, ig.length,
                st ? "spectrum failed" : "spectrum ok", cfg.saturated ? ", saturated" : "");
        if (cb) cb((uint16_t)jb.index, 1, st);
        if (cb && !st) cb((uint16_t)jb.index, 2, 0);
        if (!jb.continuous) break;
        usleep(in->opt.acquisitionInterval_ms * 1000);
        pthread_mutex_lock(&g_lock);
        st = in->gen != jb.gen;
        pthread_mutex_unlock(&g_lock);
        if (st) break;
    }
    return NULL;
}

static int start(unsigned i, fts_callback cb, int continuous)
{
    instrument *in = inst(i);
    pthread_t t;
    pthread_attr_t a;
    job *jb;
    int e = FTSLIB_RESULT_OK;
    if (!in || !in->open) e = FTSLIB_INVALID_ARGUMENT;
    else if (!(jb = malloc(sizeof *jb))) e = FTSLIB_OUT_OF_MEMORY;
    else {
        pthread_mutex_lock(&g_lock);
        in->cb = cb, jb->index = (int)i, jb->continuous = continuous, jb->gen = ++in->gen;
        pthread_mutex_unlock(&g_lock);
        pthread_attr_init(&a);
        pthread_attr_setdetachstate(&a, PTHREAD_CREATE_DETACHED);
        if (pthread_create(&t, &a, acquire, jb)) free(jb), e = FTSLIB_OUT_OF_MEMORY;
        pthread_attr_destroy(&a);
    }
    fts_log("FTS_Start%sAcquisition(%u) = %d", continuous ? "Continuous" : "Single", i, e);
    return e;
}

int FTS_StartSingleAcquisition(uint16_t i, fts_callback cb) { return start(i, cb, 0); }
int FTS_StartContinuousAcquisition(uint16_t i, fts_callback cb) { return start(i, cb, 1); }

/* Stops a running single or continuous acquisition: its results after this are dropped. */
int FTS_StopContinuousAcquisition(uint16_t i)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), in->gen++, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_StopContinuousAcquisition(%u) = %d", i, in ? 0 : FTSLIB_INVALID_ARGUMENT);
    return in ? FTSLIB_RESULT_OK : FTSLIB_INVALID_ARGUMENT;
}

void FTS_ClearCallbacks(void)
{
    int i;
    pthread_once(&g_once, setup);
    pthread_mutex_lock(&g_lock);
    for (i = 0; i < SLOTS; i++) g_in[i].cb = NULL, g_in[i].gen++;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_ClearCallbacks()");
}

/* Opens every instrument (the connected one and the virtual ones made so far) and returns their count. */
int FTS_InitializeSpectrometers(void)
{
    int i, n;
    pthread_once(&g_once, setup);
    pthread_mutex_lock(&g_lock);
    n = count_present();
    for (i = 0; i < n; i++) g_in[i].open = 1;
    g_fts.spectrometerNum = (uint16_t)n;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_InitializeSpectrometers() = %d", n);
    for (i = 0; i < n; i++) fts_log("  %u: %s, model %d, firmware %s", i, g_data[i].serial, g_in[i].model, g_in[i].firmware);
    return n;
}

int FTS_CloseSpectrometer(uint16_t i)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), in->gen++, in->open = 0, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_CloseSpectrometer(%u) = %d", i, in ? 0 : FTSLIB_INVALID_ARGUMENT);
    return in ? FTSLIB_RESULT_OK : FTSLIB_INVALID_ARGUMENT;
}

int FTS_RebootInstrument(uint16_t i)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), in->gen++, in->hasIgram = in->hasSpec = 0, in->open = 1, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_RebootInstrument(%u) = %d", i, in ? 0 : FTSLIB_INVALID_ARGUMENT);
    return in ? FTSLIB_RESULT_OK : FTSLIB_INVALID_ARGUMENT;
}

/* A virtual instrument of OSAType `model` (1..5 or its virtual code 256 * k) at index pos, the next free one. */
int FTS_CreateVirtualSpectrometer(uint16_t pos, uint16_t model)
{
    int k = model >= 256 && model % 256 == 0 ? model / 256 : model, e = FTSLIB_RESULT_OK;
    char serial[32];
    pthread_once(&g_once, setup);
    pthread_mutex_lock(&g_lock);
    if (k < 1 || k > 5 || pos >= SLOTS || pos != count_present()) e = FTSLIB_INVALID_ARGUMENT;
    else {
        snprintf(serial, sizeof serial, "VOSA20%d_%u", k, pos);
        make_instrument(pos, k * 256, serial, "virtual", 1);
        g_fts.spectrometerNum = (uint16_t)(pos + 1);
    }
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_CreateVirtualSpectrometer(%u, %u) = %d", pos, model, e);
    return e;
}

int FTS_SetupVirtualSource(uint16_t i, uint16_t n, virtual_source_parameter_t *p)
{
    instrument *in = inst(i);
    int e = !in || !in->isVirtual || n > 64 ? FTSLIB_INVALID_ARGUMENT : n && !p ? FTSLIB_NULL_POINTER : FTSLIB_RESULT_OK;
    if (!e) pthread_mutex_lock(&g_lock), in->nsrc = n, memcpy(in->src, p, n * sizeof *p), pthread_mutex_unlock(&g_lock);
    fts_log("FTS_SetupVirtualSource(%u, %u lines%s%.3f nm) = %d", i, n, n && p ? ", first at " : "", n && p ? p[0].centerWavelength_nm : 0.0, e);
    return e;
}

FTSData *FTS_GetFTSData(void)
{
    pthread_once(&g_once, setup);
    fts_log("FTS_GetFTSData(): %u spectrometers", g_fts.spectrometerNum);
    return &g_fts;
}

fts_instrument_t *FTS_GetInstrumentData(uint16_t i)
{
    pthread_once(&g_once, setup);
    fts_log("FTS_GetInstrumentData(%u): %s", i, i < SLOTS ? g_data[i].serial : "-");
    return i < SLOTS ? &g_data[i] : NULL;
}

acquisition_option_t *FTS_GetAcquisitionOptions(uint16_t i)
{
    instrument *in = inst(i);
    fts_log("FTS_GetAcquisitionOptions(%u)", i);
    return in ? &in->opt : NULL;
}

autostore_option_t *FTS_GetAutoStoreOptions(uint16_t i, uint8_t interferogram)
{
    instrument *in = inst(i);
    fts_log("FTS_GetAutoStoreOptions(%u, %s)", i, interferogram ? "interferograms" : "spectra");
    return in ? &in->store[interferogram ? 1 : 0] : NULL;
}

void FTS_SetAcquisitionOptions_Default(uint16_t i)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), default_options(in), pthread_mutex_unlock(&g_lock);
    fts_log("FTS_SetAcquisitionOptions_Default(%u)", i);
}

void FTS_SetAutoStoreOptions_Default(uint16_t i)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), default_autostore(in), pthread_mutex_unlock(&g_lock);
    fts_log("FTS_SetAutoStoreOptions_Default(%u)", i);
}

/* Getters and setters of one int option each: NAME, field, highest value allowed (setters). */
#define GET_OPTION(name, type, field) type FTS_GetAcquisitionOption_##name(uint16_t i) \
    { instrument *in = inst(i); type v = in ? (type)(field) : 0; \
      fts_log("FTS_GetAcquisitionOption_" #name "(%u) = %d", i, (int)v); return v; }
#define SET_OPTION(name, type, field, max) int FTS_SetAcquisitionOption_##name(uint16_t i, type v) \
    { instrument *in = inst(i); int e = !in || (uint32_t)v > (uint32_t)(max) ? FTSLIB_INVALID_ARGUMENT : FTSLIB_RESULT_OK; \
      if (!e) pthread_mutex_lock(&g_lock), field = v, pthread_mutex_unlock(&g_lock); \
      fts_log("FTS_SetAcquisitionOption_" #name "(%u, %u) = %d", i, (unsigned)v, e); return e; }

GET_OPTION(AverageSpectrum, int, in->opt.averageNum)
GET_OPTION(RollingAverage, uint8_t, in->opt.rollingAverage)
GET_OPTION(AirMeasureOption, int, in->opt.airMeasureOption)
GET_OPTION(AcquisitionInterval, int, in->opt.acquisitionInterval_ms)
GET_OPTION(ResolutionMode, int, in->opt.resolutionMode)
GET_OPTION(SensitivityMode, int, in->opt.sensitivityMode)
GET_OPTION(AutoGain, uint8_t, in->opt.autoGain)
GET_OPTION(SingleGain, int, in->opt.singleGain)
GET_OPTION(PhaseCorrectionType, int, in->opt.phaseCorrectionType)
GET_OPTION(ZeroFillFactor, int, in->opt.zeroFillFactor)
GET_OPTION(ApodisationType, int, in->opt.apodisationType)
SET_OPTION(AcquisitionInterval, uint32_t, in->opt.acquisitionInterval_ms, 3600000)
SET_OPTION(AutoGain, uint8_t, in->opt.autoGain, 1)
SET_OPTION(SingleGain, uint16_t, in->opt.singleGain, 4)
SET_OPTION(PhaseCorrectionType, uint8_t, in->opt.phaseCorrectionType, 2)
SET_OPTION(ZeroFillFactor, uint8_t, in->opt.zeroFillFactor, 4)
SET_OPTION(ApodisationType, uint8_t, in->opt.apodisationType, 10)
SET_OPTION(CycleCounting, uint8_t, in->cycleCounting, 1)
SET_OPTION(CoherenceAnalysis, uint8_t, in->coherence, 1)

/* Mode changes are done when the call returns; the callback reports it (updatedSpec 0, status 0). */
static int set_mode(uint16_t i, uint16_t mode, fts_callback cb, int sensitivity)
{
    instrument *in = inst(i);
    int e = !in || mode > (sensitivity ? 3 : 1) ? FTSLIB_INVALID_ARGUMENT : FTSLIB_RESULT_OK;
    if (!e) pthread_mutex_lock(&g_lock), *(sensitivity ? &in->opt.sensitivityMode : &in->opt.resolutionMode) = mode, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_SetAcquisitionOption_%sMode(%u, %u) = %d", sensitivity ? "Sensitivity" : "Resolution", i, mode, e);
    if (!e && cb) cb(i, 0, 0);
    return e;
}

int FTS_SetAcquisitionOption_ResolutionMode(uint16_t i, uint16_t mode, fts_callback cb) { return set_mode(i, mode, cb, 0); }
int FTS_SetAcquisitionOption_SensitivityMode(uint16_t i, uint16_t mode, fts_callback cb) { return set_mode(i, mode, cb, 1); }

/* Instrument properties: NAME, return type, value, printf format. */
#define PROPERTY(name, type, value, fmt) type FTS_GetInstrumentProperty_##name(uint16_t i) \
    { instrument *in = inst(i); type v = in ? (type)(value) : 0; \
      fts_log("FTS_GetInstrumentProperty_" #name "(%u) = " fmt, i, v); return v; }

PROPERTY(Model, uint16_t, in->model, "%u")
PROPERTY(ADCBits, uint16_t, ADC_BITS, "%u")
PROPERTY(MinWavenumber, float, 1e7 / RANGE(in)[1], "%g")
PROPERTY(MaxWavenumber, float, 1e7 / RANGE(in)[0], "%g")
PROPERTY(ReferenceWavelength, double, REF_NM, "%g")
PROPERTY(Temperature, float, 23.5, "%g")
PROPERTY(AtmosphericPressure, float, 1013.25, "%g")
PROPERTY(RelativeHumidity, float, 40, "%g")
PROPERTY(InstrumentStatus, uint32_t, 0, "%u")
PROPERTY(ResolutionModeNum, uint32_t, 2, "%u")
PROPERTY(PowerCalibrationDate, uint32_t, in->calibrationDate, "%u")

uint32_t FTS_GetInstrumentProperty_CommunicationStatus(uint16_t i)
{
    instrument *in = inst(i);
    uint32_t v = in && in->open ? 0 : 1; /* 0 connected, 1 not open for communication */
    fts_log("FTS_GetInstrumentProperty_CommunicationStatus(%u) = %u", i, v);
    return v;
}

/* Largest OPD (cm) of a scan in resolution mode m. */
float FTS_GetInstrumentProperty_MotorTravel(uint16_t i, uint32_t m)
{
    float v = inst(i) && m < 2 ? (float)((m ? 65536 : 16384) * REF_NM * 1e-7 / 4) : 0;
    fts_log("FTS_GetInstrumentProperty_MotorTravel(%u, %u) = %g", i, m, v);
    return v;
}

uint32_t FTS_GetInstrumentProperty_AvailableGainLevels(uint16_t i, double *levels)
{
    uint32_t n = inst(i) ? 5 : 0, k;
    for (k = 0; levels && k < n; k++) levels[k] = g_gains[k];
    fts_log("FTS_GetInstrumentProperty_AvailableGainLevels(%u) = %u", i, n);
    return n;
}

int FTS_GetInstrumentProperty_FirmwareVersion(uint16_t i, char *buf, uint32_t size)
{
    instrument *in = inst(i);
    int e = !in ? FTSLIB_INVALID_ARGUMENT : !buf || !size ? FTSLIB_NULL_POINTER : FTSLIB_RESULT_OK;
    if (!e) pthread_mutex_lock(&g_lock), snprintf(buf, size, "%s", in->firmware), pthread_mutex_unlock(&g_lock);
    fts_log("FTS_GetInstrumentProperty_FirmwareVersion(%u) = %s", i, e ? "-" : in->firmware);
    return e;
}

uint32_t FTS_ReadVSEStatus(uint16_t i, uint32_t *flag)
{
    instrument *in = inst(i);
    if (flag) *flag = 0;
    fts_log("FTS_ReadVSEStatus(%u) = 0", i);
    return in ? FTSLIB_RESULT_OK : FTSLIB_INVALID_ARGUMENT;
}

/* Calibration coefficient (mW per count at gain 1) at each wavenumber: the power scale parameter. */
int FTS_GetPowerCalibrationAt(uint16_t i, float *wn, float *c, uint32_t n)
{
    instrument *in = inst(i);
    uint32_t k;
    int e = !in ? FTSLIB_INVALID_ARGUMENT : !wn || !c ? FTSLIB_NULL_POINTER : FTSLIB_RESULT_OK;
    for (k = 0; !e && k < n; k++) c[k] = (float)(in->param[PARAM_POWER_SCALE] / 1e7);
    fts_log("FTS_GetPowerCalibrationAt(%u, %u points) = %d", i, n, e);
    return e;
}

int FTS_GetAcquisitionStatistics(uint16_t i, uint32_t *total, uint32_t *consecutive, uint32_t *igrams, double *time_s, double *data_MB)
{
    instrument *in = inst(i);
    if (!in) return FTSLIB_INVALID_ARGUMENT;
    if (!total || !consecutive || !igrams || !time_s || !data_MB) return FTSLIB_NULL_POINTER;
    pthread_mutex_lock(&g_lock);
    *total = *consecutive = 0, *igrams = in->igrams, *time_s = in->acqTime_s, *data_MB = in->data_MB;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_GetAcquisitionStatistics(%u): %u interferograms", i, *igrams);
    return FTSLIB_RESULT_OK;
}

static int result(uint16_t i, int coherence, double *v, double *err, uint32_t *st, uint32_t *date, uint32_t *tim)
{
    instrument *in = inst(i);
    if (!in) return FTSLIB_INVALID_ARGUMENT;
    if (!v || !err || !st || !date || !tim) return FTSLIB_NULL_POINTER;
    pthread_mutex_lock(&g_lock);
    *v = coherence ? in->cl[0] : in->wm[0], *err = coherence ? in->cl[1] : in->wm[1];
    *st = in->hasSpec ? 0 : 1, *date = in->resultDate, *tim = in->resultTime;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_GetLast%sResult(%u) = %g", coherence ? "CoherenceLength" : "WavelengthMeter", i, *v);
    return FTSLIB_RESULT_OK;
}

int FTS_GetLastWavelengthMeterResult(uint16_t i, double *v, double *e, uint32_t *s, uint32_t *d, uint32_t *t) { return result(i, 0, v, e, s, d, t); }
int FTS_GetLastCoherenceLengthResult(uint16_t i, double *v, double *e, uint32_t *s, uint32_t *d, uint32_t *t) { return result(i, 1, v, e, s, d, t); }

/* Copies the last interferogram / spectrum into dst (grown as needed), or only gives its length if dst is NULL. */
static int last(uint16_t i, int spectrum, spectrum_t *dst, uint32_t *len)
{
    instrument *in = inst(i);
    int e = FTSLIB_RESULT_OK;
    if (!in || !(spectrum ? in->hasSpec : in->hasIgram)) e = FTSLIB_INVALID_ARGUMENT;
    else {
        pthread_mutex_lock(&g_lock);
        if (len) *len = spectrum ? in->spec.length : in->igram.length;
        if (dst) e = FTS_CopySpectrum(dst, spectrum ? &in->spec : &in->igram);
        pthread_mutex_unlock(&g_lock);
    }
    if (e && len) *len = 0;
    fts_log("FTS_GetLast%s(%u) = %d", spectrum ? "Spectrum" : "Interferogram", i, e);
    return e;
}

int FTS_GetLastSpectrum(uint16_t i, spectrum_t *dst, uint32_t *len) { return last(i, 1, dst, len); }
int FTS_GetLastInterferogram(uint16_t i, spectrum_t *dst, uint32_t *len) { return last(i, 0, dst, len); }

static int clear_last(uint16_t i, int spectrum)
{
    instrument *in = inst(i);
    if (in) pthread_mutex_lock(&g_lock), *(spectrum ? &in->hasSpec : &in->hasIgram) = 0, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_ClearLast%s(%u)", spectrum ? "Spectrum" : "Interferogram", i);
    return in ? FTSLIB_RESULT_OK : FTSLIB_INVALID_ARGUMENT;
}

int FTS_ClearLastSpectrum(uint16_t i) { return clear_last(i, 1); }
int FTS_ClearLastInterferogram(uint16_t i) { return clear_last(i, 0); }

#define IGRAM_PROPERTY(name, type, value) type FTS_GetLastInterferogramProperty_##name(uint16_t i) \
    { instrument *in = inst(i); type v = in && in->hasIgram ? (type)(value) : 0; \
      fts_log("FTS_GetLastInterferogramProperty_" #name "(%u) = %g", i, (double)v); return v; }

IGRAM_PROPERTY(MaxPeakToPeakSignal, double, in->p2p)
IGRAM_PROPERTY(MaxPeakToPeakPosition, double, in->p2pPos)
IGRAM_PROPERTY(IsSaturated, uint8_t, in->saturated)
IGRAM_PROPERTY(IsMonochromatic, uint8_t, in->hasSpec && in->mono)
IGRAM_PROPERTY(IsBroadBand, uint8_t, in->hasSpec && !in->mono)

/* Persistent instrument parameters (9 power scale x10000 uW/count, 0x22 wavelength offset x100 pm, ...). */
int FTS_SetInstrumentParameter_Unsigned_std(int16_t i, int32_t id, uint32_t value)
{
    instrument *in = i >= 0 ? inst((unsigned)i) : NULL;
    int e = !in || id < 0 || id >= PARAMS ? FTSLIB_INVALID_ARGUMENT : FTSLIB_RESULT_OK;
    if (!e) pthread_mutex_lock(&g_lock), in->param[id] = value, pthread_mutex_unlock(&g_lock);
    fts_log("FTS_SetInstrumentParameter_Unsigned_std(%d, %d, %u) = %d", i, id, value, e);
    return e;
}

int FTS_GetInstrumentParameter_Unsigned_std(int16_t i, int32_t id, uint32_t *value)
{
    instrument *in = i >= 0 ? inst((unsigned)i) : NULL;
    int e = !in || id < 0 || id >= PARAMS ? FTSLIB_INVALID_ARGUMENT : !value ? FTSLIB_NULL_POINTER : FTSLIB_RESULT_OK;
    if (!e) pthread_mutex_lock(&g_lock), *value = in->param[id], pthread_mutex_unlock(&g_lock);
    fts_log("FTS_GetInstrumentParameter_Unsigned_std(%d, %d) = %d, %u", i, id, e, e ? 0 : *value);
    return e;
}

/* Flashes the firmware image of an ELF file into a connected instrument; its version is then the first
 * "N.N.N" found in the image ("unknown" if none). Other files are refused. */
int FTS_UpdateFirmware(uint16_t i, const char *path)
{
    instrument *in = inst(i);
    FILE *f;
    unsigned char *img = NULL;
    long n = 0, k, m, dots;
    char version[32] = "unknown";
    if (!in || in->isVirtual || !path) {
        fts_log("FTS_UpdateFirmware(%u): no instrument to update", i);
        return !path ? FTSLIB_NULL_POINTER : FTSLIB_INVALID_ARGUMENT;
    }
    if (!(f = fopen(path, "rb"))) { fts_log("FTS_UpdateFirmware(%u): cannot read %s", i, path); return FTSLIB_FILE_ERROR; }
    if (!fseek(f, 0, SEEK_END) && (n = ftell(f)) > 0 && (img = malloc(n)) && !fseek(f, 0, SEEK_SET)) n = (long)fread(img, 1, n, f);
    fclose(f);
    if (!img || n < 52 || memcmp(img, "\x7f" "ELF", 4)) {
        fts_log("FTS_UpdateFirmware(%u): %s is not an ELF file, refused", i, path);
        free(img);
        return FTSLIB_FILE_ERROR;
    }
    pthread_mutex_lock(&g_lock);
    in->gen++, in->open = 0;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_UpdateFirmware(%u): writing %ld bytes of %s", i, n, path);
    for (k = 1; k <= 4; k++) usleep(300000), fts_log("FTS_UpdateFirmware(%u): %ld%%", i, k * 25);
    for (k = 0; k < n; k = m + 1) { /* version string: digits with at least two dots between digits */
        for (m = k, dots = 0; m < n && ((img[m] >= '0' && img[m] <= '9') || (img[m] == '.' && m > k && img[m - 1] != '.')); m++) dots += img[m] == '.';
        if (dots >= 2 && img[m - 1] != '.' && m - k < (long)sizeof version) { memcpy(version, img + k, m - k), version[m - k] = 0; break; }
    }
    free(img);
    pthread_mutex_lock(&g_lock);
    snprintf(in->firmware, sizeof in->firmware, "%s", version);
    in->open = 1, in->hasIgram = in->hasSpec = 0;
    pthread_mutex_unlock(&g_lock);
    fts_log("FTS_UpdateFirmware(%u): done, instrument restarted with firmware %s", i, version);
    return FTSLIB_RESULT_OK;
}

/* An instrument description file: its first line becomes the description of slot i. */
int FTS_LoadInstrumentInfo(uint16_t i, const char *path)
{
    FILE *f = i < SLOTS && path ? fopen(path, "r") : NULL;
    char line[64] = "";
    int e = f ? FTSLIB_RESULT_OK : i < SLOTS && path ? FTSLIB_FILE_ERROR : FTSLIB_INVALID_ARGUMENT;
    pthread_once(&g_once, setup);
    if (f) {
        if (fgets(line, sizeof line, f)) line[strcspn(line, "\r\n")] = 0;
        fclose(f);
        pthread_mutex_lock(&g_lock);
        memcpy(g_data[i].serial, line, sizeof line);
        pthread_mutex_unlock(&g_lock);
    }
    fts_log("FTS_LoadInstrumentInfo(%u, %s) = %d: %s", i, path ? path : "-", e, line);
    return e;
}
