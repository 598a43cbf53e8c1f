/* Stand-in for FTSLib.dll (see ftslib.h): spectrum arithmetic (unary, binary, scalar, min/max, rolling average,
 * absorbance, transmission), copy, zero-out, stitching, resampling, smoothing, derivatives, statistics, Gaussian,
 * Lorentzian and polynomial fits, peak/valley search, OSNR and optical power. Spectra are worked on in place;
 * arrays that must grow are reallocated on the C heap (where the managed side's AllocHGlobal puts them too). */
#include <math.h>
#include <stdlib.h>
#include <string.h>
#include "ftslib.h"

/* ---- shared helpers ---- */
double fts_x(const spectrum_t *s, uint32_t i)
{
    if (s->xValueFormat == VALUE_FORMAT_ARRAY && s->X) return s->X[i];
    if (s->xValueFormat == VALUE_FORMAT_NULL) return i;
    return s->length > 1 ? s->xMin + i * (s->xMax - s->xMin) / (s->length - 1) : s->xMin;
}

double fts_xi(const float *x, uint32_t n, uint32_t opt, uint32_t i)
{
    if (x && opt == VALUE_FORMAT_ARRAY) return x[i];
    if (x && opt == VALUE_FORMAT_MIN_MAX) return n > 1 ? x[0] + i * ((double)x[1] - x[0]) / (n - 1) : x[0];
    return i;
}

/* fractional index of x in s (monotonic axis), clamped */
static double index_at(const spectrum_t *s, double x)
{
    uint32_t lo = 0, hi = s->length - 1, mid;
    double sg = fts_x(s, hi) >= fts_x(s, 0) ? 1 : -1;
    if (s->length < 2 || sg * (x - fts_x(s, 0)) <= 0) return 0;
    if (sg * (x - fts_x(s, hi)) >= 0) return hi;
    while (hi - lo > 1) {
        mid = (lo + hi) / 2;
        if (sg * (x - fts_x(s, mid)) >= 0) lo = mid; else hi = mid;
    }
    return lo + (x - fts_x(s, lo)) / (fts_x(s, hi) - fts_x(s, lo));
}

double fts_y_at(const spectrum_t *s, double x)
{
    double f = index_at(s, x);
    uint32_t i = (uint32_t)f;
    return i + 1 < s->length ? s->I[i] + (f - i) * ((double)s->I[i + 1] - s->I[i]) : s->I[i];
}

static int grow(float **a, uint32_t *cap, uint32_t n)
{
    float *p;
    if (*a && *cap >= n) return 0;
    if (!(p = realloc(*a, (n ? n : 1) * sizeof(float)))) return 1;
    *a = p, *cap = n;
    return 0;
}

int fts_resize(spectrum_t *s, uint32_t n, int withX, int withPhi)
{
    if (grow(&s->I, &s->capacityI, n) || (withX && grow(&s->X, &s->capacityX, n)) ||
        (withPhi && grow(&s->phi, &s->capacityPhi, n))) return 1;
    s->length = n;
    return 0;
}

void fts_limits(spectrum_t *s)
{
    uint32_t i;
    for (i = 0; i < s->length; i++) {
        if (!i || s->I[i] < s->yMin) s->yMin = s->I[i];
        if (!i || s->I[i] > s->yMax) s->yMax = s->I[i];
    }
    if (s->xValueFormat == VALUE_FORMAT_ARRAY && s->length) s->xMin = s->X[0], s->xMax = s->X[s->length - 1];
}

/* Gaussian elimination with partial pivoting; a is n x n (destroyed), b becomes the solution. */
static int solve(double *a, double *b, int n)
{
    int i, j, k, p;
    for (k = 0; k < n; k++) {
        for (p = k, i = k + 1; i < n; i++) if (fabs(a[i * n + k]) > fabs(a[p * n + k])) p = i;
        if (fabs(a[p * n + k]) < 1e-300) return 1;
        for (j = 0; j < n; j++) { double t = a[k * n + j]; a[k * n + j] = a[p * n + j]; a[p * n + j] = t; }
        { double t = b[k]; b[k] = b[p]; b[p] = t; }
        for (i = k + 1; i < n; i++) {
            double f = a[i * n + k] / a[k * n + k];
            for (j = k; j < n; j++) a[i * n + j] -= f * a[k * n + j];
            b[i] -= f * b[k];
        }
    }
    for (k = n - 1; k >= 0; k--) {
        for (j = k + 1; j < n; j++) b[k] -= a[k * n + j] * b[j];
        b[k] /= a[k * n + k];
    }
    return 0;
}

/* Weighted least-squares polynomial y = sum c[k] x^k (w may be NULL); fitted in centred, scaled x. */
int fts_polyfit(const double *x, const double *y, const double *w, int n, int order, double *c)
{
    int i, j, k, m = order + 1;
    double a[21 * 21], b[21], mean = 0, sc = 0;
    if (order < 0 || order > 20 || n < m) return FTSLIB_INVALID_ARGUMENT;
    for (i = 0; i < n; i++) mean += x[i] / n;
    for (i = 0; i < n; i++) if (fabs(x[i] - mean) > sc) sc = fabs(x[i] - mean);
    if (sc == 0) sc = 1;
    memset(a, 0, sizeof a), memset(b, 0, sizeof b);
    for (i = 0; i < n; i++) {
        double t = (x[i] - mean) / sc, wi = w ? w[i] : 1, pj = 1, pk;
        for (j = 0; j < m; j++, pj *= t) {
            b[j] += wi * pj * y[i];
            for (k = 0, pk = 1; k < m; k++, pk *= t) a[j * m + k] += wi * pj * pk;
        }
    }
    if (solve(a, b, m)) return FTSLIB_FIT_FAILED;
    /* sum b_j ((x - mean)/sc)^j expanded into powers of x */
    for (k = 0; k < m; k++) c[k] = 0;
    for (j = 0; j < m; j++) {
        double binom = 1;
        for (k = 0; k <= j; k++) {
            c[k] += b[j] * binom * pow(-mean, j - k) / pow(sc, j);
            binom = binom * (j - k) / (k + 1);
        }
    }
    return FTSLIB_RESULT_OK;
}

/* ---- element-wise arithmetic ---- */
enum { OP_ADD, OP_SUB, OP_MUL, OP_DIV, OP_MAX, OP_MIN, OP_ADDLOG, OP_SUBLOG, OP_POW, OP_EXP, OP_SQRT, OP_LOG, OP_INV };

static double apply(int op, double a, double b)
{
    switch (op) {
    case OP_ADD: return a + b;
    case OP_SUB: return a - b;
    case OP_MUL: return a * b;
    case OP_DIV: return a / b;
    case OP_MAX: return a > b ? a : b;
    case OP_MIN: return a < b ? a : b;
    case OP_ADDLOG: return 10 * log10(pow(10, a / 10) + pow(10, b / 10));
    case OP_SUBLOG: return 10 * log10(fmax(pow(10, a / 10) - pow(10, b / 10), 1e-30));
    case OP_POW: return pow(a, b);
    case OP_EXP: return exp(a);
    case OP_SQRT: return sqrt(a);
    case OP_LOG: return log(a) / log(b);
    }
    return 1 / a; /* OP_INV */
}

/* a := a op b; b is taken at a's x positions (interpolated unless both share the same axis). */
static int binop(spectrum_t *a, const spectrum_t *b, int op)
{
    uint32_t i;
    int same;
    if (!a || !b || !a->I || !b->I) return FTSLIB_NULL_POINTER;
    if (!b->length) return FTSLIB_INVALID_ARGUMENT;
    if (!a->length) return FTSLIB_RESULT_OK;
    same = a->length == b->length && fts_x(a, 0) == fts_x(b, 0) && fts_x(a, a->length - 1) == fts_x(b, b->length - 1);
    for (i = 0; i < a->length; i++) a->I[i] = (float)apply(op, a->I[i], same ? b->I[i] : fts_y_at(b, fts_x(a, i)));
    fts_limits(a);
    return FTSLIB_RESULT_OK;
}

static int unop(spectrum_t *s, int op, double v)
{
    uint32_t i;
    if (!s || !s->I) return FTSLIB_NULL_POINTER;
    for (i = 0; i < s->length; i++) s->I[i] = (float)apply(op, s->I[i], v);
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}

int FTS_SpectrumBinaryMath(spectrum_t *a, spectrum_t *b, math_operator op)
{
    static const int map[] = { OP_ADD, OP_SUB, OP_ADDLOG, OP_SUBLOG };
    return (unsigned)op < 4 ? binop(a, b, map[op]) : FTSLIB_INVALID_ARGUMENT;
}
int FTS_SpectrumUnaryMath(spectrum_t *s, math_operator op)
{
    return op == OPERATOR_EXP ? unop(s, OP_EXP, 0) : op == OPERATOR_SQRT ? unop(s, OP_SQRT, 0) : FTSLIB_INVALID_ARGUMENT;
}
int FTS_SpectrumScalarMath(spectrum_t *s, float v, math_operator op)
{
    static const int map[] = { OP_ADD, OP_SUB, OP_ADDLOG, OP_SUBLOG, OP_POW };
    return (unsigned)op < 5 ? unop(s, map[op], v) : FTSLIB_INVALID_ARGUMENT;
}
int FTS_AddScalar(spectrum_t *s, float v) { return unop(s, OP_ADD, v); }
int FTS_MultiplyScalar(spectrum_t *s, float v) { return unop(s, OP_MUL, v); }
int FTS_LogSpectrum(spectrum_t *s, double base) { return base > 0 && base != 1 ? unop(s, OP_LOG, base) : FTSLIB_INVALID_ARGUMENT; }
int FTS_PowSpectrum(spectrum_t *s, double p) { return unop(s, OP_POW, p); }
int FTS_InvertSpectrum(spectrum_t *s) { return unop(s, OP_INV, 0); }
int FTS_MultiplySpectra(spectrum_t *a, spectrum_t *b) { return binop(a, b, OP_MUL); }
int FTS_DivideSpectra(spectrum_t *a, spectrum_t *b) { return binop(a, b, OP_DIV); }
int FTS_MaxSpectrum(spectrum_t *a, spectrum_t *b) { return binop(a, b, OP_MAX); }
int FTS_MinSpectrum(spectrum_t *a, spectrum_t *b) { return binop(a, b, OP_MIN); }

/* ---- copies ---- */
int FTS_CopySpectrumProperties(spectrum_t *dst, const spectrum_t *src)
{
    spectrum_t keep;
    if (!dst || !src) return FTSLIB_NULL_POINTER;
    keep = *dst;
    *dst = *src;
    dst->I = keep.I, dst->X = keep.X, dst->phi = keep.phi, dst->length = keep.length;
    dst->capacityI = keep.capacityI, dst->capacityX = keep.capacityX, dst->capacityPhi = keep.capacityPhi;
    dst->xValueFormat = keep.xValueFormat, dst->phiValueFormat = keep.phiValueFormat;
    dst->xMin = keep.xMin, dst->xMax = keep.xMax, dst->yMin = keep.yMin, dst->yMax = keep.yMax;
    return FTSLIB_RESULT_OK;
}

int FTS_CopySpectrum(spectrum_t *dst, spectrum_t *src)
{
    int hasX, hasPhi;
    size_t n;
    if (!dst || !src) return FTSLIB_NULL_POINTER;
    if (dst == src) return FTSLIB_RESULT_OK;
    hasX = src->xValueFormat == VALUE_FORMAT_ARRAY && src->X, hasPhi = src->phiValueFormat == VALUE_FORMAT_ARRAY && src->phi;
    if (fts_resize(dst, src->length, hasX, hasPhi)) return FTSLIB_OUT_OF_MEMORY;
    FTS_CopySpectrumProperties(dst, src);
    n = src->length * sizeof(float);
    memcpy(dst->I, src->I, n);
    if (hasX) memcpy(dst->X, src->X, n);
    if (hasPhi) memcpy(dst->phi, src->phi, n);
    dst->xValueFormat = src->xValueFormat, dst->phiValueFormat = hasPhi ? VALUE_FORMAT_ARRAY : VALUE_FORMAT_NULL;
    dst->xMin = src->xMin, dst->xMax = src->xMax, dst->yMin = src->yMin, dst->yMax = src->yMax;
    return FTSLIB_RESULT_OK;
}

/* out := sample (p0) over reference (p1): transmission in %, absorbance -log10(T). */
static int ratio(spectrum_t *s, spectrum_t *r, spectrum_t *out, int absorb)
{
    uint32_t i;
    int e;
    if (!s || !r || !out) return FTSLIB_NULL_POINTER;
    if ((e = FTS_CopySpectrum(out, s))) return e;
    for (i = 0; i < out->length; i++) out->I[i] = (float)fts_lin(out->I[i], s->yAxisUnit);
    for (i = 0; i < out->length; i++) {
        double t = out->I[i] / fts_lin(fts_y_at(r, fts_x(out, i)), r->yAxisUnit);
        out->I[i] = (float)(absorb ? -log10(t) : 100 * t);
    }
    out->type = absorb ? TYPE_ABSORBANCE : TYPE_TRANSMITTANCE;
    out->yAxisUnit = absorb ? 0 : 0x8007;
    fts_limits(out);
    return FTSLIB_RESULT_OK;
}
int FTS_CalculateAbsorbance_2(spectrum_t *s, spectrum_t *r, spectrum_t *out) { return ratio(s, r, out, 1); }
int FTS_CalculateTransmission_2(spectrum_t *s, spectrum_t *r, spectrum_t *out) { return ratio(s, r, out, 0); }

/* avg := running mean of the last n spectra (cumulative until n are in, then exponential with weight 1/n). */
int FTS_UpdateRollingSpectrumAverage(spectrum_t *avg, spectrum_t *s, uint32_t n)
{
    uint32_t i, k;
    if (!avg || !s) return FTSLIB_NULL_POINTER;
    if (!n || avg->length != s->length) return FTSLIB_INVALID_ARGUMENT;
    k = avg->averageNum + 1 < n ? avg->averageNum + 1 : n;
    for (i = 0; i < avg->length; i++) avg->I[i] += (s->I[i] - avg->I[i]) / k;
    avg->averageNum = k;
    fts_limits(avg);
    return FTSLIB_RESULT_OK;
}

int FTS_ZeroOutSpectrum(spectrum_t *s, uint32_t start, uint32_t stop)
{
    if (!s) return FTSLIB_NULL_POINTER;
    if (start > stop || stop >= s->length) return FTSLIB_INVALID_ARGUMENT;
    memset(s->I + start, 0, (stop - start + 1) * sizeof(float));
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}

/* ---- stitching and resampling ---- */
static int cmp_up(const void *a, const void *b) { return (*(const float *)a > *(const float *)b) - (*(const float *)a < *(const float *)b); }
static int cmp_down(const void *a, const void *b) { return cmp_up(b, a); }

/* out := a joined with b (same units); in the overlap keep both sets of points, or a's points with the mean. */
int FTS_StitchSpectra(spectrum_t *out, spectrum_t *a, spectrum_t *b, STITCH_OPTION opt)
{
    uint32_t i, m = 0, na, nb;
    float *xy;
    double lo, hi;
    if (!out || !a || !b) return FTSLIB_NULL_POINTER;
    na = a->length, nb = b->length;
    if (!na || !nb) return FTSLIB_INVALID_ARGUMENT;
    lo = fmax(fmin(fts_x(a, 0), fts_x(a, na - 1)), fmin(fts_x(b, 0), fts_x(b, nb - 1)));
    hi = fmin(fmax(fts_x(a, 0), fts_x(a, na - 1)), fmax(fts_x(b, 0), fts_x(b, nb - 1)));
    if (!(xy = malloc((na + nb) * 2 * sizeof(float)))) return FTSLIB_OUT_OF_MEMORY;
    for (i = 0; i < na; i++, m++) {
        double x = fts_x(a, i);
        xy[2 * m] = (float)x;
        xy[2 * m + 1] = opt == STITCH_AVERAGE && x >= lo && x <= hi ? (float)((a->I[i] + fts_y_at(b, x)) / 2) : a->I[i];
    }
    for (i = 0; i < nb; i++) {
        double x = fts_x(b, i);
        if (opt == STITCH_AVERAGE && x >= lo && x <= hi) continue;
        xy[2 * m] = (float)x, xy[2 * m + 1] = b->I[i], m++;
    }
    qsort(xy, m, 2 * sizeof(float), fts_x(a, na - 1) >= fts_x(a, 0) ? cmp_up : cmp_down);
    if (out != a) FTS_CopySpectrumProperties(out, a);
    if (fts_resize(out, m, 1, 0)) { free(xy); return FTSLIB_OUT_OF_MEMORY; }
    for (i = 0; i < m; i++) out->X[i] = xy[2 * i], out->I[i] = xy[2 * i + 1];
    out->xValueFormat = VALUE_FORMAT_ARRAY, out->phiValueFormat = VALUE_FORMAT_NULL;
    free(xy);
    fts_limits(out);
    return FTSLIB_RESULT_OK;
}

/* s resampled (linear interpolation) onto the n x values given. */
static int resample(spectrum_t *s, const double *x, uint32_t n)
{
    spectrum_t old = *s;
    float *y = malloc((n ? n : 1) * sizeof(float));
    uint32_t i;
    if (!y) return FTSLIB_OUT_OF_MEMORY;
    for (i = 0; i < n; i++) y[i] = (float)fts_y_at(&old, x[i]);
    if (fts_resize(s, n, s->xValueFormat == VALUE_FORMAT_ARRAY, 0)) { free(y); return FTSLIB_OUT_OF_MEMORY; }
    memcpy(s->I, y, n * sizeof(float));
    if (s->xValueFormat == VALUE_FORMAT_ARRAY) for (i = 0; i < n; i++) s->X[i] = (float)x[i];
    else s->xMin = x[0], s->xMax = x[n - 1];
    if (s->phi) s->phiValueFormat = VALUE_FORMAT_NULL;
    free(y);
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}

int FTS_ResampleSpectrum_xArray(spectrum_t *s, double *x, uint32_t n)
{
    if (!s || !x) return FTSLIB_NULL_POINTER;
    if (!n || !s->length) return FTSLIB_INVALID_ARGUMENT;
    if (fts_resize(s, s->length, 1, 0)) return FTSLIB_OUT_OF_MEMORY;
    if (s->xValueFormat != VALUE_FORMAT_ARRAY) {
        uint32_t i;
        for (i = 0; i < s->length; i++) s->X[i] = (float)fts_x(s, i);
        s->xValueFormat = VALUE_FORMAT_ARRAY;
    }
    return resample(s, x, n);
}

/* factor times as many points over the same x range (the resampling dialog's final length = length * factor). */
int FTS_ResampleSpectrum(spectrum_t *s, double factor)
{
    uint32_t i, n;
    double *x;
    int e;
    if (!s) return FTSLIB_NULL_POINTER;
    if (factor <= 0 || s->length < 2) return FTSLIB_INVALID_ARGUMENT;
    n = (uint32_t)floor(s->length * factor + 0.5);
    if (!(x = malloc(n * sizeof(double)))) return FTSLIB_OUT_OF_MEMORY;
    for (i = 0; i < n; i++) {
        double f = n > 1 ? (double)i * (s->length - 1) / (n - 1) : 0;
        uint32_t k = (uint32_t)f < s->length - 1 ? (uint32_t)f : s->length - 2;
        x[i] = fts_x(s, k) + (f - k) * (fts_x(s, k + 1) - fts_x(s, k));
    }
    e = resample(s, x, n);
    free(x);
    return e;
}

/* ---- smoothing ---- */
/* y[lo..hi] convolved with kernel k[-h..h] (renormalised at the ends). */
static void convolve(float *y, uint32_t lo, uint32_t hi, const double *k, int h)
{
    uint32_t i, n = hi - lo + 1;
    float *t = malloc(n * sizeof(float));
    int j;
    if (!t) return;
    for (i = 0; i < n; i++) {
        double s = 0, w = 0;
        for (j = -h; j <= h; j++)
            if ((long)i + j >= 0 && (long)i + j < (long)n) s += k[j + h] * y[lo + i + j], w += k[j + h];
        t[i] = (float)(s / w);
    }
    memcpy(y + lo, t, n * sizeof(float));
    free(t);
}

/* Savitzky-Golay: local polynomial of `order` over `width` points (x = offsets), value or derivative `deriv`. */
static void savgol(const float *x, float *y, uint32_t lo, uint32_t hi, int width, int order, int deriv)
{
    uint32_t i, n = hi - lo + 1;
    int h = width / 2, j, m;
    double *t = malloc(n * sizeof(double)), xs[1024], ys[1024], c[21];
    if (!t) return;
    if (h > 511) h = 511;
    for (i = 0; i < n; i++) {
        long a = (long)i - h, b = (long)i + h;
        if (a < 0) b -= a, a = 0;
        if (b >= (long)n) a -= b - (long)n + 1, b = n - 1;
        if (a < 0) a = 0;
        for (m = 0, j = (int)a; j <= b; j++, m++) xs[m] = (x ? x[lo + j] - x[lo + i] : j - (long)i), ys[m] = y[lo + j];
        if (fts_polyfit(xs, ys, NULL, m, order < m ? order : m - 1, c)) { t[i] = deriv ? 0 : y[lo + i]; continue; }
        for (t[i] = c[deriv], j = 2; j <= deriv; j++) t[i] *= j; /* deriv! c[deriv] at offset 0 */
    }
    for (i = 0; i < n; i++) y[lo + i] = (float)t[i];
    free(t);
}

/* Fourier smoothing: keep `percent` of the frequencies, window 0 rectangular, 1 triangular, 2 Hann; the line
 * through the end points is taken out first so the ends do not ring. */
static void fourier_smooth(float *y, uint32_t lo, uint32_t hi, int percent, int window)
{
    uint32_t i, n = hi - lo + 1, N = FTS_GetNearestHigherPowerOfTwo(2 * n), keep;
    double *c = calloc(2 * N, sizeof(double)), a = y[lo], b = n > 1 ? (y[hi] - a) / (n - 1) : 0;
    if (!c) return;
    for (i = 0; i < n; i++) c[2 * i] = c[2 * (N - 1 - i)] = y[lo + i] - a - b * i; /* mirrored: even extension */
    fts_fft(c, N, -1);
    keep = (uint32_t)(N / 2 * (percent < 1 ? 1 : percent > 100 ? 100 : percent) / 100.0);
    for (i = 0; i <= N / 2; i++) {
        double u = keep ? (double)i / keep : 1, w = i > keep ? 0 : window == 1 ? 1 - u : window == 2 ? 0.5 * (1 + cos(M_PI * u)) : 1;
        c[2 * i] *= w, c[2 * i + 1] *= w;
        if (i && i < N / 2) c[2 * (N - i)] *= w, c[2 * (N - i) + 1] *= w;
    }
    fts_fft(c, N, 1);
    for (i = 0; i < n; i++) y[lo + i] = (float)(c[2 * i] / N + a + b * i);
    free(c);
}

/* type (SmoothTypes): 0 none, 1 binomial (width, passes), 2 Savitzky-Golay (width, order), 3 Fourier (%, window),
 * 4 moving average (width, passes), 5 Gaussian (FWHM in points, passes). */
static int smooth(float *y, uint32_t lo, uint32_t hi, int type, int p1, int p2)
{
    double k[2 * 512 + 1];
    int h, j, pass;
    if (!y) return FTSLIB_NULL_POINTER;
    if (lo > hi || type < 0 || type > 5) return FTSLIB_INVALID_ARGUMENT;
    if (type == 2) { savgol(NULL, y, lo, hi, p1, p2, 0); return FTSLIB_RESULT_OK; }
    if (type == 3) { fourier_smooth(y, lo, hi, p1, p2); return FTSLIB_RESULT_OK; }
    if (type == 0) return FTSLIB_RESULT_OK;
    h = type == 5 ? (int)ceil(1.5 * p1) : p1 / 2;
    if (h > 512) h = 512;
    if (h < 1) return FTSLIB_RESULT_OK;
    for (j = -h; j <= h; j++)
        k[j + h] = type == 4 ? 1 : type == 5 ? exp(-4 * M_LN2 * j * j / ((double)p1 * p1)) : 0;
    if (type == 1) for (k[0] = 1, j = 1; j <= 2 * h; j++) k[j] = k[j - 1] * (2 * h - j + 1) / j; /* C(2h, j) */
    for (pass = 0; pass < (p2 > 0 ? p2 : 1); pass++) convolve(y, lo, hi, k, h);
    return FTSLIB_RESULT_OK;
}

int FTS_Smooth(spectrum_t *s, int type, int p1, int p2, uint32_t start, uint32_t stop)
{
    int e;
    if (!s) return FTSLIB_NULL_POINTER;
    if (stop >= s->length) stop = s->length - 1;
    if (!s->length) return FTSLIB_INVALID_ARGUMENT;
    if (!(e = smooth(s->I, start, stop, type, p1, p2))) fts_limits(s), s->smoothType = type, s->smoothParam[0] = p1, s->smoothParam[1] = p2;
    return e;
}
int FTS_Smooth_Array(float *y, int type, int p1, int p2, uint32_t start, uint32_t stop) { return smooth(y, start, stop, type, p1, p2); }

/* order-th derivative dy/dx in place: type 0 central finite differences, 1 Savitzky-Golay (order + 2 degree,
 * 2 order + 5 points). */
int FTS_Derivative_Array(float *x, float *y, uint32_t n, uint32_t opt, uint8_t order, uint8_t type)
{
    uint32_t i;
    int o;
    float *xs;
    if (!y) return FTSLIB_NULL_POINTER;
    if (n < 3 || order > 5 || type > 1) return FTSLIB_INVALID_ARGUMENT;
    if (!(xs = malloc(n * sizeof(float)))) return FTSLIB_OUT_OF_MEMORY;
    for (i = 0; i < n; i++) xs[i] = (float)fts_xi(x, n, opt, i);
    if (type == 1) savgol(xs, y, 0, n - 1, 2 * order + 5, order + 2, order);
    else for (o = 0; o < order; o++) {
        float prev = y[0], cur;
        for (i = 0; i < n; i++) {
            uint32_t a = i ? i - 1 : 0, b = i < n - 1 ? i + 1 : i;
            cur = y[i];
            y[i] = (float)(((b == i ? cur : y[b]) - (a == i ? cur : prev)) / ((double)xs[b] - xs[a]));
            prev = cur;
        }
    }
    free(xs);
    return FTSLIB_RESULT_OK;
}

/* ---- statistics ---- */
int FTS_CalculateMinMax(float *y, uint32_t n, float *mn, float *mx)
{
    uint32_t i;
    if (!y || !mn || !mx) return FTSLIB_NULL_POINTER;
    if (!n) return FTSLIB_INVALID_ARGUMENT;
    for (*mn = *mx = y[0], i = 1; i < n; i++) {
        if (y[i] < *mn) *mn = y[i];
        if (y[i] > *mx) *mx = y[i];
    }
    return FTSLIB_RESULT_OK;
}

float FTS_CalculateMean(float *y, uint32_t n)
{
    double s = 0;
    uint32_t i;
    if (!y || !n) return 0;
    for (i = 0; i < n; i++) s += y[i];
    return (float)(s / n);
}

/* ---- fits ---- */
typedef double (*model_f)(double x, const double *p);
static double gauss(double x, const double *p) { double u = (x - p[0]) / p[1]; return p[2] * exp(-0.5 * u * u) + p[3]; }
static double lorentz(double x, const double *p) { double u = 2 * (x - p[0]) / p[1]; return p[2] / (1 + u * u) + p[3]; }

/* Levenberg-Marquardt over the 4 peak parameters (centre, width, height, baseline); numeric Jacobian. */
static int peakfit(const float *x, const float *y, uint32_t n, uint32_t lo, uint32_t hi, uint32_t opt, model_f f,
                   double fwhm_to_width, double *out[4])
{
    double p[4], lam = 1e-3, chi = 0, xs, ys, ymax = -HUGE_VAL, ymin = HUGE_VAL, l = 0, r = 0;
    uint32_t i, imax = lo;
    int it, j, k;
    if (!y || !out[0] || !out[1] || !out[2] || !out[3]) return FTSLIB_NULL_POINTER;
    if (hi >= n) hi = n - 1;
    if (lo >= hi || hi - lo < 4) return FTSLIB_INVALID_ARGUMENT;
    for (i = lo; i <= hi; i++) {
        if (y[i] > ymax) ymax = y[i], imax = i;
        if (y[i] < ymin) ymin = y[i];
    }
    for (l = fts_xi(x, n, opt, lo), i = imax; i > lo; i--) if (y[i] < (ymax + ymin) / 2) { l = fts_xi(x, n, opt, i); break; }
    for (r = fts_xi(x, n, opt, hi), i = imax; i < hi; i++) if (y[i] < (ymax + ymin) / 2) { r = fts_xi(x, n, opt, i); break; }
    p[0] = fts_xi(x, n, opt, imax), p[1] = fabs(r - l) * fwhm_to_width, p[2] = ymax - ymin, p[3] = ymin;
    if (p[1] == 0) p[1] = fabs(fts_xi(x, n, opt, hi) - fts_xi(x, n, opt, lo)) / 4;
    for (i = lo; i <= hi; i++) ys = y[i] - f(fts_xi(x, n, opt, i), p), chi += ys * ys;
    for (it = 0; it < 200 && lam < 1e12; it++) {
        double a[16] = { 0 }, b[4] = { 0 }, q[4], chi2 = 0;
        for (i = lo; i <= hi; i++) {
            double d[4], xi = fts_xi(x, n, opt, i), fi = f(xi, p);
            for (j = 0; j < 4; j++) {
                double h = 1e-7 * (fabs(p[j]) + fabs(p[j < 2 ? 1 : 2])) + 1e-15;
                memcpy(q, p, sizeof q), q[j] += h, d[j] = (f(xi, q) - fi) / h;
            }
            for (j = 0; j < 4; j++) for (b[j] += d[j] * (y[i] - fi), k = 0; k < 4; k++) a[j * 4 + k] += d[j] * d[k];
        }
        for (j = 0; j < 4; j++) a[j * 5] *= 1 + lam;
        if (solve(a, b, 4)) { lam *= 10; continue; }
        for (j = 0; j < 4; j++) q[j] = p[j] + b[j];
        for (i = lo; i <= hi; i++) xs = fts_xi(x, n, opt, i), ys = y[i] - f(xs, q), chi2 += ys * ys;
        if (chi2 <= chi) {
            int done = chi - chi2 <= 1e-12 * chi;
            memcpy(p, q, sizeof p), chi = chi2, lam /= 10;
            if (done) break;
        } else lam *= 10;
    }
    for (j = 0; j < 4; j++) *out[j] = j == 1 ? fabs(p[1]) : p[j];
    return isfinite(chi) ? FTSLIB_RESULT_OK : FTSLIB_FIT_FAILED;
}

/* y = A exp(-(x - mu)^2 / 2 sigma^2) + baseline */
int FTS_FitGaussian(float *x, float *y, uint32_t n, uint32_t lo, uint32_t hi, uint32_t opt, double *mu, double *sigma, double *A, double *base)
{
    double *o[4] = { mu, sigma, A, base };
    return peakfit(x, y, n, lo, hi, opt, gauss, 1 / (2 * sqrt(2 * M_LN2)), o);
}

/* y = H / (1 + (2 (x - x0) / w)^2) + baseline, w the FWHM */
int FTS_FitLorentzian(float *x, float *y, uint32_t n, uint32_t lo, uint32_t hi, uint32_t opt, double *x0, double *w, double *H, double *base)
{
    double *o[4] = { x0, w, H, base };
    return peakfit(x, y, n, lo, hi, opt, lorentz, 1, o);
}

/* coefficients c[0..order] of y = sum c[k] x^k over [lo, hi] */
int FTS_FitPolynomial(float *x, float *y, uint32_t n, uint32_t lo, uint32_t hi, uint32_t opt, uint32_t order, double *c)
{
    uint32_t i, m;
    double *xs, *ys;
    int e;
    if (!y || !c) return FTSLIB_NULL_POINTER;
    if (hi >= n) hi = n - 1;
    if (lo > hi) return FTSLIB_INVALID_ARGUMENT;
    m = hi - lo + 1;
    if (!(xs = malloc(2 * m * sizeof(double)))) return FTSLIB_OUT_OF_MEMORY;
    for (ys = xs + m, i = 0; i < m; i++) xs[i] = fts_xi(x, n, opt, lo + i), ys[i] = y[lo + i];
    e = fts_polyfit(xs, ys, NULL, m, (int)order, c);
    free(xs);
    return e;
}

/* ---- peaks and valleys ---- */
typedef struct { float pos, val, fwhm, l, r; } extreme_t; /* = peak_t = valley_t */

static double db(double y, uint32_t u) { double v = fts_lin(y, u); return 10 * log10(v > 1e-30 ? v : 1e-30); }

static int by_pos(const void *a, const void *b) { return cmp_up(&((const extreme_t *)a)->pos, &((const extreme_t *)b)->pos); }
static int by_val(const void *a, const void *b) { return cmp_up(&((const extreme_t *)a)->val, &((const extreme_t *)b)->val); }

/* Local extrema (sg = +1 peaks, -1 valleys) in [lo, hi] beyond the threshold that stand at least minDb above (below)
 * the higher (lower) of the two neighbouring bases; position refined by a parabola, width at 3 dB. sort: 1 by
 * position, 2 by value, ascending. Returns the count. The exported entries take the y unit 4th and the x format 10th. */
static int extremes(const float *x, const float *y, uint32_t n, int opt, uint32_t lo, uint32_t hi, uint32_t sort,
                    float thr, float minDb, uint32_t yunit, int sg, extreme_t *out, uint32_t cap)
{
    uint32_t i, j, m = 0, size = 64;
    extreme_t *e = malloc(size * sizeof *e);
    if (!x && opt == VALUE_FORMAT_ARRAY) opt = VALUE_FORMAT_NULL;
    if (!y || !out || !e) { free(e); return -FTSLIB_NULL_POINTER; }
    if (hi >= n) hi = n - 1;
    for (i = lo + 1; i + 1 <= hi; i++) {
        double g = sg * y[i], bl = g, br = g, lvl, d, f, left, right;
        if (!(g > sg * y[i - 1] && g >= sg * y[i + 1]) || sg * (y[i] - thr) < 0) continue;
        for (j = i; j > lo && sg * y[j - 1] <= g; j--) if (sg * y[j - 1] < bl) bl = sg * y[j - 1];
        for (j = i; j < hi && sg * y[j + 1] <= g; j++) if (sg * y[j + 1] < br) br = sg * y[j + 1];
        if (sg * (db(y[i], yunit) - db(sg * (bl > br ? bl : br), yunit)) < minDb) continue;
        lvl = db(y[i], yunit) - 3 * sg;
        for (j = i; j > lo && sg * (db(y[j - 1], yunit) - lvl) > 0; j--);
        f = j > lo ? (db(y[j], yunit) - lvl) / (db(y[j], yunit) - db(y[j - 1], yunit)) : 0;
        left = fts_xi(x, n, opt, j) + f * (fts_xi(x, n, opt, j ? j - 1 : j) - fts_xi(x, n, opt, j));
        for (j = i; j < hi && sg * (db(y[j + 1], yunit) - lvl) > 0; j++);
        f = j < hi ? (db(y[j], yunit) - lvl) / (db(y[j], yunit) - db(y[j + 1], yunit)) : 0;
        right = fts_xi(x, n, opt, j) + f * (fts_xi(x, n, opt, j < n - 1 ? j + 1 : j) - fts_xi(x, n, opt, j));
        d = y[i - 1] - 2.0 * y[i] + y[i + 1]; /* parabola through the top three samples */
        f = d != 0 ? 0.5 * (y[i - 1] - y[i + 1]) / d : 0;
        if (m == size && !(e = realloc(e, (size *= 2) * sizeof *e))) return -FTSLIB_OUT_OF_MEMORY;
        e[m].pos = (float)(fts_xi(x, n, opt, i) + fabs(f) * (fts_xi(x, n, opt, f < 0 ? i - 1 : i + 1) - fts_xi(x, n, opt, i)));
        e[m].val = y[i], e[m].l = (float)left, e[m].r = (float)right, e[m].fwhm = (float)fabs(right - left), m++;
    }
    if (sort == 1 || sort == 2) qsort(e, m, sizeof *e, sort == 1 ? by_pos : by_val);
    if (m > cap) m = cap;
    memcpy(out, e, m * sizeof *e);
    free(e);
    return (int)m;
}

int FTS_FindPeaks_ext(float *x, float *y, uint32_t n, int yunit, uint32_t lo, uint32_t hi, uint32_t sort, float thr,
                      float minDb, uint32_t opt, peak_t *out, uint32_t cap)
{
    return extremes(x, y, n, opt, lo, hi, sort, thr, minDb, yunit, 1, (extreme_t *)out, cap);
}
int FTS_FindValleys_ext(float *x, float *y, uint32_t n, int yunit, uint32_t lo, uint32_t hi, uint32_t sort, float thr,
                        float minDb, uint32_t opt, valley_t *out, uint32_t cap)
{
    return extremes(x, y, n, opt, lo, hi, sort, thr, minDb, yunit, -1, (extreme_t *)out, cap);
}

/* ---- power ---- */
static int is_density(uint32_t u) { return u == Y_MW_NORM || u == Y_DBM_NORM; }

/* Local sample spacing at i in x units; *share: the part of the bandwidth res (cm^-1) that the sample stands for, its
 * spacing in wavenumbers over res times the spectrum's apodisation power compensation (the apodised line's width, where
 * set), at most 1 (1 without a bandwidth). */
double fts_spacing(const spectrum_t *s, uint32_t i, double res, double *share)
{
    uint32_t n = s->length;
    double a = fts_x(s, i ? i - 1 : i), b = fts_x(s, i < n - 1 ? i + 1 : i), d = (i && i < n - 1) ? 2 : 1;
    double dwn = fabs(fts_to_wn(b, s->xAxisUnit, s->pressure, s->temperature, s->relativeHumidity) -
                      fts_to_wn(a, s->xAxisUnit, s->pressure, s->temperature, s->relativeHumidity)) / d;
    res *= s->apodizationPowerCompensation > 0 ? s->apodizationPowerCompensation : 1;
    *share = res > 0 && dwn < res ? dwn / res : 1;
    return fabs(b - a) / d;
}

/* Power (mW) of the samples with x in [x0, x1] (whole trace if x0 >= x1): densities integrated over x, absolute
 * powers summed, each weighted by its share of the bandwidth (fts_spacing). */
static double power(const spectrum_t *s, double x0, double x1, double res)
{
    uint32_t i, n = s->length;
    double sum = 0, share;
    for (i = 0; i < n; i++) {
        double x = fts_x(s, i), dx = fts_spacing(s, i, res, &share);
        if (x0 < x1 && (x < x0 || x > x1)) continue;
        sum += fts_lin(s->I[i], s->yAxisUnit) * (is_density(s->yAxisUnit) ? dx : share);
    }
    return sum;
}

int FTS_OpticalPower(spectrum_t *s, float x0, float x1, double *res)
{
    if (!s || !res || !s->I) return FTSLIB_NULL_POINTER;
    *res = power(s, x0, x1, s->resolution);
    return FTSLIB_RESULT_OK;
}

/* A spectrum_t view of raw arrays (x per opt), for the *_Array entries. */
void fts_view(spectrum_t *s, float *x, float *y, uint32_t n, int xunit, int yunit, uint32_t opt)
{
    memset(s, 0, sizeof *s);
    s->I = y, s->X = x, s->length = n, s->xAxisUnit = xunit, s->yAxisUnit = yunit, s->xValueFormat = (int)opt;
    s->pressure = 1013.25f, s->temperature = 20, s->relativeHumidity = 50;
    if (opt == VALUE_FORMAT_MIN_MAX && x) s->xMin = x[0], s->xMax = x[1];
    if (!x && opt != VALUE_FORMAT_NULL) s->xValueFormat = VALUE_FORMAT_NULL;
}

int FTS_OpticalPower_Array(float *x, float *y, uint32_t n, int xunit, int yunit, uint32_t opt, float res, float x0, float x1, double *out)
{
    spectrum_t s;
    if (!y || !out) return FTSLIB_NULL_POINTER;
    fts_view(&s, x, y, n, xunit, yunit, opt);
    *out = power(&s, x0, x1, res);
    return FTSLIB_RESULT_OK;
}

/* Median magnitude (linear) of the samples a..b. */
static double median_level(const spectrum_t *s, uint32_t a, uint32_t b)
{
    uint32_t i, m = b - a + 1;
    float *v = malloc(m * sizeof *v);
    double r;
    if (!v) return 0;
    for (i = 0; i < m; i++) v[i] = (float)fabs(fts_lin(s->I[a + i], s->yAxisUnit));
    qsort(v, m, sizeof *v, cmp_up);
    r = v[m / 2];
    free(v);
    return r;
}

/* OSNR per channel (c in any order, outputs in its order): noise level taken between a channel and its nearest channel
 * in x on each side (or the trace end), past the falling flanks of both, as the median magnitude of the samples there
 * (an acquired floor is noise about zero: its minimum is no level), interpolated under the peak and referred to the
 * bandwidth br (nm) from the resolution bandwidth (the spectrum's resolution in cm^-1, else the sample spacing).
 * noisePt/noiseLevel (2 per peak, left and right): the minimum on each side. */
int FTS_OSNR_Ext(spectrum_t *s, float *c, float *pw, float *nz, float *osnr, uint32_t np, float br, float *npt, float *nlv)
{
    uint32_t k, i, n;
    if (!s || !c || !pw || !nz || !osnr || !s->I) return FTSLIB_NULL_POINTER;
    if (!(n = s->length)) return FTSLIB_INVALID_ARGUMENT;
    for (k = 0; k < np; k++) {
        uint32_t pk = (uint32_t)(index_at(s, c[k]) + 0.5), side, at[2], nb[2] = { 0, n - 1 }, j, q;
        double lin[2], noise, sig, rbw, wn, nm, x, h;
        for (j = 0; j < np; j++) {
            q = (uint32_t)(index_at(s, c[j]) + 0.5);
            if (q < pk && q > nb[0]) nb[0] = q;
            if (q > pk && q < nb[1]) nb[1] = q;
        }
        for (side = 0; side < 2; side++) {
            uint32_t a = side ? pk : nb[0], b = side ? nb[1] : pk;
            while (a < b && fabs(fts_lin(s->I[a + 1], s->yAxisUnit)) < fabs(fts_lin(s->I[a], s->yAxisUnit))) a++;
            while (b > a && fabs(fts_lin(s->I[b - 1], s->yAxisUnit)) < fabs(fts_lin(s->I[b], s->yAxisUnit))) b--;
            for (at[side] = a, i = a; i <= b; i++) if (s->I[i] < s->I[at[side]]) at[side] = i;
            lin[side] = median_level(s, a, b);
            if (npt) npt[2 * k + side] = (float)fts_x(s, at[side]);
            if (nlv) nlv[2 * k + side] = s->I[at[side]];
        }
        x = fts_x(s, pk);
        h = fts_x(s, at[1]) - fts_x(s, at[0]);
        noise = h != 0 ? lin[0] + (lin[1] - lin[0]) * (x - fts_x(s, at[0])) / h : (lin[0] + lin[1]) / 2;
        sig = fts_lin(s->I[pk], s->yAxisUnit) - noise;
        wn = fts_to_wn(x, s->xAxisUnit, s->pressure, s->temperature, s->relativeHumidity);
        nm = wn > 0 ? 1e7 / wn : 0;
        rbw = s->resolution > 0 ? s->resolution : fabs(fts_to_wn(fts_x(s, pk < n - 1 ? pk + 1 : pk - 1), s->xAxisUnit,
                                                              s->pressure, s->temperature, s->relativeHumidity) - wn);
        rbw *= nm * nm / 1e7; /* nm */
        if (br > 0 && rbw > 0) noise *= br / rbw;
        pw[k] = (float)(10 * log10(sig > 1e-30 ? sig : 1e-30));
        nz[k] = (float)(10 * log10(noise > 1e-30 ? noise : 1e-30));
        osnr[k] = pw[k] - nz[k];
    }
    return FTSLIB_RESULT_OK;
}
