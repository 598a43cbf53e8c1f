/* Stand-in for FTSLib.dll (see ftslib.h): the Fourier side - FFT, apodisation windows, interferogram to spectrum
 * (zero fill, Mertz phase correction) and back, interferogram phase correction, envelope, complex results. An
 * interferogram is a spectrum_t of type TYPE_INTERFEROGRAM on an OPD axis in cm (samplingDistance_cm apart). */
#include <math.h>
#include <stdlib.h>
#include <string.h>
#include "ftslib.h"

void fts_fft(double *c, uint32_t n, int sign)
{
    uint32_t i, j, k, len;
    for (i = 1, j = 0; i < n; i++) { /* bit reversal */
        for (k = n >> 1; j & k; k >>= 1) j ^= k;
        j |= k;
        if (i < j) {
            double t = c[2 * i]; c[2 * i] = c[2 * j]; c[2 * j] = t;
            t = c[2 * i + 1]; c[2 * i + 1] = c[2 * j + 1]; c[2 * j + 1] = t;
        }
    }
    for (len = 2; len <= n; len <<= 1)
        for (i = 0; i < n; i += len)
            for (k = 0; k < len / 2; k++) {
                double a = sign * 2 * M_PI * k / len, wr = cos(a), wi = sin(a);
                double *p = c + 2 * (i + k), *q = c + 2 * (i + k + len / 2);
                double tr = q[0] * wr - q[1] * wi, ti = q[0] * wi + q[1] * wr;
                q[0] = p[0] - tr, q[1] = p[1] - ti, p[0] += tr, p[1] += ti;
            }
}

uint32_t FTS_GetNearestHigherPowerOfTwo(uint32_t n)
{
    uint32_t p = 1;
    while (p < n && p < 0x80000000u) p <<= 1;
    return p;
}

/* Window at u = |distance from ZPD| / maximum distance (0..1). Types as ApodizationOptionDialog lists them:
 * 0 none, 1-3 Norton-Beer weak/medium/strong, 4 triangular, 5 cosine, 6 Hann, 7 Hamming, 8/9 3-/4-term
 * Blackman-Harris, 10 Gaussian. */
static double window(int type, double u)
{
    double q = 1 - u * u, c = cos(M_PI * u);
    switch (type) {
    case 0: return 1;
    case 1: return 0.348093 - 0.087577 * q + 0.703484 * q * q;
    case 2: return 0.152442 - 0.136176 * q + 0.983734 * q * q;
    case 3: return 0.045335 + 0.554883 * q * q + 0.399782 * q * q * q * q;
    case 4: return 1 - u;
    case 5: return cos(M_PI * u / 2);
    case 6: return 0.5 * (1 + c);
    case 7: return 0.54 + 0.46 * c;
    case 8: return 0.42323 + 0.49755 * c + 0.07922 * cos(2 * M_PI * u);
    case 9: return 0.35875 + 0.48829 * c + 0.14128 * cos(2 * M_PI * u) + 0.01168 * cos(3 * M_PI * u);
    case 10: return exp(-0.5 * u * u / (0.4 * 0.4));
    }
    return -1;
}

/* Zero path difference: the sample farthest from the mean. */
static uint32_t find_zpd(const float *y, uint32_t n, double *mean)
{
    uint32_t i, z = 0;
    double m = 0;
    for (i = 0; i < n; i++) m += y[i] / (double)n;
    for (i = 1; i < n; i++) if (fabs(y[i] - m) > fabs(y[z] - m)) z = i;
    if (mean) *mean = m;
    return z;
}

/* Window of `type` around the ZPD applied to y; returns the sum of the weights, or -1 for an unknown type. */
static double apodise(float *y, uint32_t n, int type)
{
    uint32_t i, z = find_zpd(y, n, NULL), half = z > n - 1 - z ? z : n - 1 - z;
    double sum = 0, w;
    if (window(type, 0) < 0) return -1;
    for (i = 0; i < n; i++) {
        w = window(type, half ? fabs((double)i - z) / half : 0);
        y[i] = (float)(y[i] * w), sum += w;
    }
    return sum;
}

int FTS_Apodisation_Array(float *y, uint32_t n, int type)
{
    if (!y) return FTSLIB_NULL_POINTER;
    return apodise(y, n, type) < 0 ? FTSLIB_INVALID_ARGUMENT : FTSLIB_RESULT_OK;
}

int FTS_Apodisation(spectrum_t *s, int type)
{
    double sum;
    if (!s || !s->I) return FTSLIB_NULL_POINTER;
    if ((sum = apodise(s->I, s->length, type)) < 0) return FTSLIB_INVALID_ARGUMENT;
    s->apodisation = type;
    s->apodizationPowerCompensation = sum > 0 ? (float)(s->length / sum) : 1;
    fts_limits(s);
    return FTSLIB_RESULT_OK;
}

int FTS_Complex_Abs(complex_f *c, float *out, uint32_t n)
{
    uint32_t i;
    if (!c || !out) return FTSLIB_NULL_POINTER;
    for (i = 0; i < n; i++) out[i] = hypotf(c[i].re, c[i].im);
    return FTSLIB_RESULT_OK;
}

int FTS_Complex_Phase(complex_f *c, float *out, uint32_t n)
{
    uint32_t i;
    if (!c || !out) return FTSLIB_NULL_POINTER;
    for (i = 0; i < n; i++) out[i] = atan2f(c[i].im, c[i].re);
    return FTSLIB_RESULT_OK;
}

/* OPD step (cm) of an interferogram, 0 if it has none. */
static double opd_step(const spectrum_t *s)
{
    if (s->samplingDistance_cm > 0) return s->samplingDistance_cm;
    return s->length > 1 && s->xAxisUnit == X_CM ? fabs(fts_x(s, 1) - fts_x(s, 0)) : 0;
}

/* N-point complex buffer of y[0..n-1] (minus mean, times w) rotated so that sample z is at index 0. */
static double *rotated(const float *y, uint32_t n, uint32_t z, double mean, uint32_t N, const double *w)
{
    double *c = calloc(2 * (size_t)N, sizeof(double));
    uint32_t i;
    if (c) for (i = 0; i < n; i++) c[2 * ((i + N - z) % N)] = (y[i] - mean) * (w ? w[i] : 1);
    return c;
}

/* Interferogram -> spectrum: offset removed, apodised (igram->apodisation) around the ZPD (OPD 0 where the OPD axis
 * holds it: a narrow line's crests are all alike), zero filled to
 * 2^zeroFillFactor times the next power of two, FFT, Mertz phase correction from the double-sided part around the
 * ZPD (magnitude where there is none), scaled so a cosine of amplitude A gives a line of height A (its area: A times
 * the resolution 1 / (2 half) times apodizationPowerCompensation, the window's span 2 half over its sum). The output
 * covers xMinWavenr..xMaxWavenr of the interferogram when set, else 0 to the Nyquist wavenumber; the header's
 * smoothing (smoothType, smoothParam) is applied. Instrument, options and buffer are not needed for this. */
int FTS_CalculateSpectrum_ext(spectrum_t *ig, spectrum_t *out, fts_instrument_t *instr, acquisition_option_t *opt, acquisition_buffer_t *buf)
{
    uint32_t n, z, N, i, k0, k1, m, half;
    double dx, ds, mean, sum = 0, *w, *c, *ph = NULL;
    int phi;
    (void)instr, (void)opt, (void)buf;
    if (!ig || !out || !ig->I) return FTSLIB_NULL_POINTER;
    n = ig->length, dx = opd_step(ig);
    if (n < 4 || dx <= 0 || window(ig->apodisation, 0) < 0) return FTSLIB_INVALID_ARGUMENT;
    z = find_zpd(ig->I, n, &mean);
    if (ig->xAxisUnit == X_CM && fts_x(ig, 0) < 0 && fts_x(ig, n - 1) > 0) z = (uint32_t)(-fts_x(ig, 0) / dx + 0.5);
    half = z > n - 1 - z ? z : n - 1 - z;
    N = FTS_GetNearestHigherPowerOfTwo(n) << (ig->zeroFillFactor > 0 ? (ig->zeroFillFactor < 4 ? ig->zeroFillFactor : 4) : 0);
    if (!(w = malloc(n * sizeof(double)))) return FTSLIB_OUT_OF_MEMORY;
    for (i = 0; i < n; i++) sum += w[i] = window(ig->apodisation, fabs((double)i - z) / half);
    c = rotated(ig->I, n, z, mean, N, w);
    m = z < n - 1 - z ? z : n - 1 - z;
    if (m > 256) m = 256;
    if (m >= 8) { /* Mertz: phase of the triangularly apodised double-sided part */
        for (i = 0; i < n; i++) w[i] = fabs((double)i - z) < m ? 1 - fabs((double)i - z) / m : 0;
        ph = rotated(ig->I, n, z, mean, N, w);
    }
    free(w);
    if (!c || (m >= 8 && !ph)) { free(c); free(ph); return FTSLIB_OUT_OF_MEMORY; }
    fts_fft(c, N, -1);
    if (ph) fts_fft(ph, N, -1);
    ds = 1 / (N * dx);
    k0 = 0, k1 = N / 2;
    if (ig->xMaxWavenr > ig->xMinWavenr && ig->xMinWavenr >= 0) {
        k0 = (uint32_t)ceil(ig->xMinWavenr / ds), k1 = (uint32_t)floor(ig->xMaxWavenr / ds);
        if (k1 > N / 2) k1 = N / 2;
        if (k0 > k1) k0 = k1;
    }
    phi = out->phi && out->phiValueFormat == VALUE_FORMAT_ARRAY;
    FTS_CopySpectrumProperties(out, ig);
    if (fts_resize(out, k1 - k0 + 1, 0, phi)) { free(c); free(ph); return FTSLIB_OUT_OF_MEMORY; }
    for (i = k0; i <= k1; i++) {
        double re = c[2 * i], im = c[2 * i + 1], p = ph ? atan2(ph[2 * i + 1], ph[2 * i]) : atan2(im, re);
        out->I[i - k0] = (float)((re * cos(p) + im * sin(p)) * 2 / sum);
        if (phi) out->phi[i - k0] = (float)p;
    }
    free(c), free(ph);
    out->type = TYPE_EMISSION, out->xAxisUnit = X_WAVENUMBER, out->xValueFormat = VALUE_FORMAT_MIN_MAX;
    out->xMin = out->xMinWavenr = k0 * ds, out->xMax = out->xMaxWavenr = k1 * ds;
    out->opdMin = -(double)z * dx, out->opdMax = (double)(n - 1 - z) * dx, out->samplingDistance_cm = dx;
    out->resolution = (float)(1 / (2 * half * dx));
    out->apodizationPowerCompensation = (float)(2.0 * half / sum), out->interferogramOffset = (float)mean;
    if (ig->smoothType > 0) FTS_Smooth(out, ig->smoothType, ig->smoothParam[0], ig->smoothParam[1], 0, out->length - 1);
    fts_limits(out);
    return FTSLIB_RESULT_OK;
}

/* Spectrum -> interferogram (inverse FT) with the phase ph0 + ph1 s + ph2 s^2 (s in cm^-1): a line of height A at
 * s0 gives A cos(2 pi s0 x + phase); ZPD in the middle, OPD axis in cm. */
int FTS_CalculateInterferogram(spectrum_t *sp, spectrum_t *ig, float ph0, float ph1, float ph2)
{
    uint32_t n, N, M, k, i;
    double lo, hi, ds, dx, *c, e[3];
    if (!sp || !ig || !sp->I) return FTSLIB_NULL_POINTER;
    n = sp->length;
    e[0] = sp->pressure, e[1] = sp->temperature, e[2] = sp->relativeHumidity;
    lo = fts_to_wn(fts_x(sp, 0), sp->xAxisUnit, e[0], e[1], e[2]);
    hi = fts_to_wn(fts_x(sp, n - 1), sp->xAxisUnit, e[0], e[1], e[2]);
    if (n < 2 || lo < 0 || hi < 0 || lo == hi) return FTSLIB_INVALID_ARGUMENT;
    if (lo > hi) ds = lo, lo = hi, hi = ds;
    ds = (hi - lo) / (n - 1);
    M = (uint32_t)ceil(hi / ds) + 1, N = FTS_GetNearestHigherPowerOfTwo(2 * M), dx = 1 / (N * ds);
    if (!(c = calloc(2 * (size_t)N, sizeof(double)))) return FTSLIB_OUT_OF_MEMORY;
    for (k = 0; k <= N / 2; k++) {
        double s = k * ds, a, p = ph0 + ph1 * s + ph2 * s * s;
        if (s < lo - 1e-9 * hi || s > hi + 1e-9 * hi) continue;
        a = fts_lin(fts_y_at(sp, fts_from_wn(s, sp->xAxisUnit, e[0], e[1], e[2])), sp->yAxisUnit) / (k && k < N / 2 ? 2 : 1);
        c[2 * k] = a * cos(p), c[2 * k + 1] = a * sin(p);
        if (k && k < N / 2) c[2 * (N - k)] = a * cos(p), c[2 * (N - k) + 1] = -a * sin(p);
    }
    fts_fft(c, N, 1);
    if (ig != sp) FTS_CopySpectrumProperties(ig, sp);
    if (fts_resize(ig, N, 0, 0)) { free(c); return FTSLIB_OUT_OF_MEMORY; }
    for (i = 0; i < N; i++) ig->I[i] = (float)c[2 * ((i + N / 2) % N)];
    free(c);
    ig->type = TYPE_INTERFEROGRAM, ig->xAxisUnit = X_CM, ig->yAxisUnit = 0x8002, ig->xValueFormat = VALUE_FORMAT_MIN_MAX;
    ig->phiValueFormat = VALUE_FORMAT_NULL;
    ig->xMin = ig->opdMin = -(double)(N / 2) * dx, ig->xMax = ig->opdMax = (double)(N / 2 - 1) * dx;
    ig->samplingDistance_cm = dx, ig->xMinWavenr = lo, ig->xMaxWavenr = hi, ig->apodisation = 0, ig->zeroFillFactor = 0;
    ig->smoothType = 0;
    fts_limits(ig);
    return FTSLIB_RESULT_OK;
}

/* Symmetrises an interferogram in place: the phase of its spectrum within [wmin, wmax] cm^-1 (bins above thr times
 * the largest; whole range if the limits are not ordered) is fitted by a + b s weighted by the magnitude and divided
 * out, `iterations` times. Out: a (rad), the ZPD offset -b / 2 pi (cm), the ZPD index. */
int FTS_PhaseCorrectInterferogram_Array(float *y, uint32_t n, double dx, float wmin, float wmax, float thr,
                                        double *a0, double *shift, int *zpd, int iterations)
{
    uint32_t N, z, k, i, lo, hi, m;
    double mean, ds, *c, *s, *p, *w, cf[2], amax, tot[2] = { 0, 0 };
    int it;
    if (!y) return FTSLIB_NULL_POINTER;
    if (n < 8 || dx <= 0) return FTSLIB_INVALID_ARGUMENT;
    N = FTS_GetNearestHigherPowerOfTwo(n), ds = 1 / (N * dx), z = find_zpd(y, n, &mean);
    lo = wmax > wmin && wmin >= 0 ? (uint32_t)ceil(wmin / ds) : 1, hi = wmax > wmin ? (uint32_t)floor(wmax / ds) : N / 2 - 1;
    if (hi > N / 2 - 1) hi = N / 2 - 1;
    if (lo < 1) lo = 1;
    if (lo >= hi) return FTSLIB_INVALID_ARGUMENT;
    if (!(c = rotated(y, n, z, mean, N, NULL)) || !(s = malloc(3 * (hi - lo + 1) * sizeof(double)))) { free(c); return FTSLIB_OUT_OF_MEMORY; }
    p = s + (hi - lo + 1), w = p + (hi - lo + 1);
    fts_fft(c, N, -1);
    for (it = 0; it < (iterations > 0 ? iterations : 1); it++) {
        for (amax = 0, k = lo; k <= hi; k++) amax = fmax(amax, hypot(c[2 * k], c[2 * k + 1]));
        for (m = 0, k = lo; k <= hi; k++) {
            double ph = atan2(c[2 * k + 1], c[2 * k]), mag = hypot(c[2 * k], c[2 * k + 1]);
            if (mag < (thr > 0 ? thr : 0.05) * amax) continue;
            if (m) ph -= 2 * M_PI * floor((ph - p[m - 1]) / (2 * M_PI) + 0.5); /* unwrap */
            s[m] = k * ds, p[m] = ph, w[m++] = mag;
        }
        if (m < 2 || fts_polyfit(s, p, w, (int)m, 1, cf)) break;
        tot[0] += cf[0], tot[1] += cf[1];
        for (k = 0; k <= N / 2; k++) {
            double ph = cf[0] + cf[1] * k * ds, re = c[2 * k], im = c[2 * k + 1];
            c[2 * k] = re * cos(ph) + im * sin(ph), c[2 * k + 1] = im * cos(ph) - re * sin(ph);
            if (k && k < N / 2) c[2 * (N - k)] = c[2 * k], c[2 * (N - k) + 1] = -c[2 * k + 1];
        }
        c[1] = c[N + 1] = 0;
    }
    fts_fft(c, N, 1);
    for (i = 0; i < n; i++) y[i] = (float)(c[2 * ((i + N - z) % N)] / N + mean);
    if (a0) *a0 = tot[0];
    if (shift) *shift = -tot[1] / (2 * M_PI);
    if (zpd) *zpd = (int)z;
    free(c), free(s);
    return FTSLIB_RESULT_OK;
}

/* out := |analytic signal| of the interferogram (offset removed), by a Hilbert transform. */
int FTS_CalculateEnvelope(spectrum_t *in, spectrum_t *out)
{
    uint32_t n, N, k;
    double mean, *c;
    int e;
    if (!in || !out || !in->I) return FTSLIB_NULL_POINTER;
    if ((n = in->length) < 2) return FTSLIB_INVALID_ARGUMENT;
    N = FTS_GetNearestHigherPowerOfTwo(2 * n);
    find_zpd(in->I, n, &mean);
    if (!(c = rotated(in->I, n, 0, mean, N, NULL))) return FTSLIB_OUT_OF_MEMORY;
    if ((e = FTS_CopySpectrum(out, in))) { free(c); return e; }
    fts_fft(c, N, -1);
    for (k = 1; k < N; k++) c[2 * k] *= k < N / 2 ? 2 : k == N / 2 ? 1 : 0, c[2 * k + 1] *= k < N / 2 ? 2 : k == N / 2 ? 1 : 0;
    fts_fft(c, N, 1);
    for (k = 0; k < n; k++) out->I[k] = (float)(hypot(c[2 * k], c[2 * k + 1]) / N);
    free(c);
    out->type = TYPE_INTERFEROGRAM_ENVELOPE;
    fts_limits(out);
    return FTSLIB_RESULT_OK;
}
