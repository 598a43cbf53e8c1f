/* Stand-in for FTSLib.dll (see ftslib.h): colour of an emission spectrum - CIE 1931 chromaticity x, y, z (2 degree
 * observer, colour-matching functions at 10 nm below, interpolated linearly), dominant wavelength and excitation
 * purity against the equal-energy white E, correlated colour temperature (McCamy's approximation). */
#include <math.h>
#include <stdlib.h>
#include "ftslib.h"

static const float cmf[41][3] = { /* x, y, z bar at 380, 390, ..., 780 nm */
    { 0.001368f, 0.000039f, 0.006450f }, { 0.004243f, 0.000120f, 0.020050f }, { 0.014310f, 0.000396f, 0.067850f },
    { 0.043510f, 0.001210f, 0.207400f }, { 0.134380f, 0.004000f, 0.645600f }, { 0.283900f, 0.011600f, 1.385600f },
    { 0.348280f, 0.023000f, 1.747060f }, { 0.336200f, 0.038000f, 1.772110f }, { 0.290800f, 0.060000f, 1.669200f },
    { 0.195360f, 0.090980f, 1.287640f }, { 0.095640f, 0.139020f, 0.812950f }, { 0.032010f, 0.208020f, 0.465180f },
    { 0.004900f, 0.323000f, 0.272000f }, { 0.009300f, 0.503000f, 0.158200f }, { 0.063270f, 0.710000f, 0.078250f },
    { 0.165500f, 0.862000f, 0.042160f }, { 0.290400f, 0.954000f, 0.020300f }, { 0.433450f, 0.994950f, 0.008750f },
    { 0.594500f, 0.995000f, 0.003900f }, { 0.762100f, 0.952000f, 0.002100f }, { 0.916300f, 0.870000f, 0.001650f },
    { 1.026300f, 0.757000f, 0.001100f }, { 1.062200f, 0.631000f, 0.000800f }, { 1.002600f, 0.503000f, 0.000340f },
    { 0.854450f, 0.381000f, 0.000190f }, { 0.642400f, 0.265000f, 0.000050f }, { 0.447900f, 0.175000f, 0.000020f },
    { 0.283500f, 0.107000f, 0.000000f }, { 0.164900f, 0.061000f, 0 }, { 0.087400f, 0.032000f, 0 }, { 0.046770f, 0.017000f, 0 },
    { 0.022700f, 0.008210f, 0 }, { 0.011359f, 0.004102f, 0 }, { 0.005790f, 0.002091f, 0 }, { 0.002899f, 0.001047f, 0 },
    { 0.001440f, 0.000520f, 0 }, { 0.000690f, 0.000249f, 0 }, { 0.000332f, 0.000120f, 0 }, { 0.000166f, 0.000060f, 0 },
    { 0.000083f, 0.000030f, 0 }, { 0.000042f, 0.000015f, 0 } };

static void locus(int j, double *x, double *y)
{
    double s = cmf[j][0] + cmf[j][1] + cmf[j][2];
    *x = cmf[j][0] / s, *y = cmf[j][1] / s;
}

/* Colour-matching function k at wavelength l (nm), linear between the 10 nm entries, 0 outside 380..780 nm. */
static double cmf_at(double l, int k)
{
    double f = (l - 380) / 10;
    int j = (int)floor(f);
    if (f < 0 || f > 40) return 0;
    if (j == 40) return cmf[40][k];
    return cmf[j][k] + (f - j) * (cmf[j + 1][k] - cmf[j][k]);
}

/* Ray from (wx, wy) along (dx, dy) against segment a-b: t along the ray, u along the segment; 1 if they cross. */
static int cross(double wx, double wy, double dx, double dy, double ax, double ay, double bx, double by, double *t, double *u)
{
    double ex = bx - ax, ey = by - ay, den = dx * ey - dy * ex;
    if (den == 0) return 0;
    *t = ((ax - wx) * ey - (ay - wy) * ex) / den;
    *u = ((ax - wx) * dy - (ay - wy) * dx) / den;
    return *u >= 0 && *u <= 1;
}

/* s: the spectrum (any wavelength-like x unit, power y unit); samples below thr are left out. */
static int colour(const spectrum_t *s, float thr, float *x, float *y, float *z, float *dom, float *purity, float *cct)
{
    uint32_t i, n = s->length, above = 0;
    float *lam, *dens;
    double XYZ[3] = { 0, 0, 0 }, sum, cx, cy, dx, dy, t, u, tp = HUGE_VAL, tn = HUGE_VAL, lp = 0, ln = 0, lx, ly, ax, ay, nn;
    int j, k;
    if (!x || !y || !z || !dom || !purity || !cct) return FTSLIB_NULL_POINTER;
    if (n < 2) return FTSLIB_INVALID_ARGUMENT;
    if (fts_to_wn(fts_x(s, 0), s->xAxisUnit, s->pressure, s->temperature, s->relativeHumidity) < 0) return FTSLIB_UNSUPPORTED_UNIT;
    if (!(lam = malloc(2 * n * sizeof(float)))) return FTSLIB_OUT_OF_MEMORY;
    dens = lam + n;
    for (i = 0; i < n; i++)
        lam[i] = (float)fts_from_wn(fts_to_wn(fts_x(s, i), s->xAxisUnit, s->pressure, s->temperature, s->relativeHumidity),
                                    X_NM_AIR, s->pressure, s->temperature, s->relativeHumidity);
    for (i = 0; i < n; i++) { /* power per nm */
        uint32_t a = i ? i - 1 : i, b = i < n - 1 ? i + 1 : i;
        double dl = fabs((double)lam[b] - lam[a]), dxs = fabs(fts_x(s, b) - fts_x(s, a));
        int on = s->I[i] >= thr;
        above += on;
        dens[i] = on && dl > 0 ? (float)(fts_lin(s->I[i], s->yAxisUnit) * (s->yAxisUnit == Y_MW_NORM || s->yAxisUnit == Y_DBM_NORM ? dxs : 1) / dl) : 0;
        for (k = 0; k < 3; k++) XYZ[k] += dens[i] * cmf_at(lam[i], k) * dl / 2; /* over the sample's own width */
    }
    free(lam);
    if (!above) return FTSLIB_NO_DATA_ABOVE_THRESHOLD;
    if ((sum = XYZ[0] + XYZ[1] + XYZ[2]) <= 0) return FTSLIB_NO_DATA_ABOVE_THRESHOLD;
    cx = XYZ[0] / sum, cy = XYZ[1] / sum;
    *x = (float)cx, *y = (float)cy, *z = (float)(1 - cx - cy);
    dx = cx - 1.0 / 3, dy = cy - 1.0 / 3;
    for (j = 0; j < 40; j++) { /* spectral locus ahead: dominant wavelength; behind: complementary (negative) */
        locus(j, &ax, &ay), locus(j + 1, &lx, &ly);
        if (!cross(1.0 / 3, 1.0 / 3, dx, dy, ax, ay, lx, ly, &t, &u)) continue;
        if (t > 0 && t < tp) tp = t, lp = 380 + 10 * (j + u);
        if (t < 0 && -t < tn) tn = -t, ln = 380 + 10 * (j + u);
    }
    *dom = (float)(tp < HUGE_VAL ? lp : -ln), *purity = 0;
    if (tp < HUGE_VAL) *purity = (float)(1 / tp);
    else { /* purple line between the ends of the locus */
        locus(0, &ax, &ay), locus(40, &lx, &ly);
        if (cross(1.0 / 3, 1.0 / 3, dx, dy, ax, ay, lx, ly, &t, &u) && t > 0) *purity = (float)(1 / t);
    }
    nn = (cx - 0.3320) / (0.1858 - cy);
    *cct = (float)(((449 * nn + 3525) * nn + 6823.3) * nn + 5520.33);
    return FTSLIB_RESULT_OK;
}

int FTS_GetColor(spectrum_t *s, float thr, float *x, float *y, float *z, float *dom, float *purity, float *cct)
{
    if (!s || !s->I) return FTSLIB_NULL_POINTER;
    return colour(s, thr, x, y, z, dom, purity, cct);
}

/* resolution_wnr scales every sample alike, so it does not change the chromaticity. */
int FTS_GetColor_Array(float *lam, float *data, uint32_t n, uint16_t xunit, uint16_t yunit, float resolution_wnr, float thr,
                       float *x, float *y, float *z, float *dom, float *purity, float *cct)
{
    spectrum_t v;
    (void)resolution_wnr;
    if (!lam || !data) return FTSLIB_NULL_POINTER;
    fts_view(&v, lam, data, n, xunit, yunit, VALUE_FORMAT_ARRAY);
    return colour(&v, thr, x, y, z, dom, purity, cct);
}
