/* Stand-in for FTSLib.dll (see ftslib.h): spectrum files in the SPECTRUM_FILE_FORMATs the program saves and loads
 * - SPF2 (this library's binary: the spectrum_t header and arrays, several spectra per file), CSV and TXT (comma /
 * tab separated, "#Key,Value" property lines), JCAMP-DX 4.24 (the required labels: units, first and last x, number of
 * points, factors 1, first y; ##$Key=Value, XYPOINTS), XML, Galactic SPC (new format, x array, properties in the log
 * block), MATLAB 5 MAT (x<k>, y<k>, p<k>, n<k> name, h<k> numeric properties) and CSV/TXT inside a zip (stored,
 * dated at saving). Reading detects the format from the content. Also the library's trace table
 * (FTS_GetFTSTraceData, FTS_Trace_*). */
#include <math.h>
#include <stddef.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "ftslib.h"

/* ---- spectrum properties kept in the files ---- */
enum { S, I32, U32, F32, F64, U16 };
static const struct { const char *key; int type; size_t off, size; } fields[] = {
#define F(k, t, m) { k, t, offsetof(spectrum_t, m), sizeof(((spectrum_t *)0)->m) }
    F("Name", S, name), F("Comment", S, comment), F("InstrumentSerial", S, instrumentSerial), F("Type", I32, type),
    F("XUnit", I32, xAxisUnit), F("YUnit", I32, yAxisUnit), F("XValueFormat", I32, xValueFormat),
    F("PhiValueFormat", I32, phiValueFormat), F("XMin", F64, xMin), F("XMax", F64, xMax), F("YMin", F32, yMin),
    F("YMax", F32, yMax), F("Resolution", F32, resolution), F("Date", U32, date), F("Time", U32, time),
    F("UTCTime", U32, utcTime), F("Temperature", F32, temperature), F("Pressure", F32, pressure),
    F("RelativeHumidity", F32, relativeHumidity), F("AirMeasureOptions", I32, airMeasureOptions),
    F("AverageNum", U32, averageNum), F("ADCBitCount", U16, adcBitCount), F("GainLevel", U16, gainLevel),
    F("OPDMin", F64, opdMin), F("OPDMax", F64, opdMax), F("SamplingDistance_cm", F64, samplingDistance_cm),
    F("ApodizationPowerCompensation", F32, apodizationPowerCompensation), F("InterferogramOffset", F32, interferogramOffset),
    F("Apodisation", I32, apodisation), F("ZeroFillFactor", I32, zeroFillFactor), F("ResolutionMode", I32, resolutionMode),
    F("SensitivityMode", I32, sensitivityMode), F("SmoothType", I32, smoothType), F("SmoothParam0", I32, smoothParam[0]),
    F("SmoothParam1", I32, smoothParam[1]), F("Gain0", F32, gain[0]), F("Gain1", F32, gain[1]),
    F("XMinWavenr", F64, xMinWavenr), F("XMaxWavenr", F64, xMaxWavenr), F("IntegrationTime_s", F64, integrationTime_s),
    F("TriggerMode", I32, triggerMode),
#undef F
};
#define NFIELDS (sizeof fields / sizeof fields[0])

static double get_num(const spectrum_t *s, int f)
{
    const char *p = (const char *)s + fields[f].off;
    switch (fields[f].type) {
    case I32: return *(const int32_t *)p;
    case U32: return *(const uint32_t *)p;
    case F32: return *(const float *)p;
    case U16: return *(const uint16_t *)p;
    }
    return *(const double *)p;
}

static void set_num(spectrum_t *s, int f, double v)
{
    char *p = (char *)s + fields[f].off;
    switch (fields[f].type) {
    case I32: *(int32_t *)p = (int32_t)v; break;
    case U32: *(uint32_t *)p = (uint32_t)v; break;
    case F32: *(float *)p = (float)v; break;
    case U16: *(uint16_t *)p = (uint16_t)v; break;
    case F64: *(double *)p = v; break;
    }
}

static void put_field(FILE *f, const spectrum_t *s, int i, const char *fmt)
{
    char v[1100];
    if (fields[i].type == S) snprintf(v, sizeof v, "%s", (const char *)s + fields[i].off);
    else snprintf(v, sizeof v, "%.17g", get_num(s, i));
    char e[5500], *o = e;
    for (char *c = v; *c; c++) /* one line; escaped for XML */
        if (*fmt == '<' && strchr("&<>", *c)) o += sprintf(o, "%s", *c == '&' ? "&amp;" : *c == '<' ? "&lt;" : "&gt;");
        else *o++ = *c == '\n' || *c == '\r' ? ' ' : *c;
    *o = 0;
    fprintf(f, fmt, fields[i].key, e);
}

static void set_field(spectrum_t *s, const char *key, const char *val)
{
    size_t i;
    for (i = 0; i < NFIELDS; i++) {
        if (strcmp(key, fields[i].key)) continue;
        if (fields[i].type == S) snprintf((char *)s + fields[i].off, fields[i].size, "%s", val);
        else set_num(s, (int)i, strtod(val, NULL));
    }
}

/* header zeroed, arrays kept */
static void clear_header(spectrum_t *s)
{
    spectrum_t k = *s;
    memset(s, 0, sizeof *s);
    s->I = k.I, s->X = k.X, s->phi = k.phi, s->capacityI = k.capacityI, s->capacityX = k.capacityX, s->capacityPhi = k.capacityPhi;
}

static int has_phi(const spectrum_t *s) { return s->phi && s->phiValueFormat == VALUE_FORMAT_ARRAY; }

/* ---- text formats ---- */
/* JCAMP-DX name of a unit code (Unit.Create's codes); a power density's name ends in "/" and the x unit's follows */
static const char *jdx_unit(int u)
{
    static const char *const x[] = { "ARBITRARY UNITS", "CENTIMETERS", "1/CM", "TERAHERTZ", "NANOMETERS", "NANOMETERS",
        "ELECTRONVOLTS", "INDEX", "SECONDS", "PIXELS" };
    static const char *const y[] = { "ARBITRARY UNITS", "COUNTS", "DBM", "DBM/", "MILLIWATTS", "MILLIWATTS/", "PERCENT",
        "RADIANS", "DEGREES", "CELSIUS", "KELVIN", "HECTOPASCALS", "LOG UNITS", "DB", "PERCENTAGE POINTS", "MIXED",
        "INTENSITY", "LOG INTENSITY", "CALIBRATED INTENSITY", "LOG CALIBRATED INTENSITY" };
    return u >= 0 && u < 10 ? x[u] : u > 0x8000 && u <= 0x8014 ? y[u - 0x8001] : "ARBITRARY UNITS";
}

typedef struct { const char *head, *begin, *field, *points, *point3, *point2, *end, *tail; } style_t;
static const style_t styles[] = {
    { "", "#FTSSpectrum,1\n", "#%s,%s\n", "", "%.9g,%.9g,%.9g\n", "%.9g,%.9g\n", "", "" },        /* CSV */
    { "", "#FTSSpectrum\t1\n", "#%s\t%s\n", "", "%.9g\t%.9g\t%.9g\n", "%.9g\t%.9g\n", "", "" },    /* TXT */
    { "", "##TITLE=FTS spectrum\n##JCAMP-DX=4.24\n##DATA TYPE=SPECTRUM\n", "##$%s=%s\n", "##XUNITS=%s\n##YUNITS=%s%s\n"
      "##FIRSTX=%.9g\n##LASTX=%.9g\n##NPOINTS=%u\n##XFACTOR=1\n##YFACTOR=1\n##FIRSTY=%.9g\n##XYPOINTS=(XY..XY)\n",
      "%.9g, %.9g, %.9g\n", "%.9g, %.9g\n", "##END=\n", "" },                                     /* JDX */
    { "<?xml version=\"1.0\"?>\n<Spectra>\n", "<Spectrum>\n", "<H k=\"%s\">%s</H>\n", "",
      "<P x=\"%.9g\" y=\"%.9g\" p=\"%.9g\"/>\n", "<P x=\"%.9g\" y=\"%.9g\"/>\n", "</Spectrum>\n", "</Spectra>\n" }, /* XML */
};

static void write_text(FILE *f, spectrum_t **sp, uint32_t n, const style_t *st)
{
    uint32_t k, i;
    size_t j;
    fputs(st->head, f);
    for (k = 0; k < n; k++) {
        const spectrum_t *s = sp[k];
        const char *xu = jdx_unit(s->xAxisUnit), *yu = jdx_unit(s->yAxisUnit);
        fputs(st->begin, f);
        for (j = 0; j < NFIELDS; j++) put_field(f, s, (int)j, st->field);
        fprintf(f, st->points, xu, yu, yu[strlen(yu) - 1] == '/' ? xu : "", s->length ? fts_x(s, 0) : 0,
            s->length ? fts_x(s, s->length - 1) : 0, s->length, s->length ? s->I[0] : 0);
        for (i = 0; i < s->length; i++)
            if (has_phi(s)) fprintf(f, st->point3, fts_x(s, i), s->I[i], s->phi[i]);
            else fprintf(f, st->point2, fts_x(s, i), s->I[i]);
        fputs(st->end, f);
    }
    fputs(st->tail, f);
}

typedef struct { uint32_t n, cap; float *v[3]; } points_t;

static int add_point(points_t *p, const double *v, int nv)
{
    int j;
    if (p->n == p->cap) {
        p->cap = p->cap ? 2 * p->cap : 256;
        for (j = 0; j < 3; j++) if (!(p->v[j] = realloc(p->v[j], p->cap * sizeof(float)))) return 1;
    }
    for (j = 0; j < 3; j++) p->v[j][p->n] = j < nv ? (float)v[j] : 0;
    p->n++;
    return 0;
}

/* Fill dst from the collected points; x kept as an array only if the file says so (or has no x format: then the file
 * does not tell its type or units either, and the spectrum says so, SPECT_SPECTRUM_FILE). */
static int finish(spectrum_t *dst, points_t *p, int nphi)
{
    int arr = dst->xValueFormat == VALUE_FORMAT_ARRAY, phi = nphi && dst->phiValueFormat == VALUE_FORMAT_ARRAY;
    if (!dst->xValueFormat && p->n) arr = 1, dst->xValueFormat = VALUE_FORMAT_ARRAY, dst->type = SPECT_SPECTRUM_FILE;
    if (fts_resize(dst, p->n, arr, phi)) return FTSLIB_OUT_OF_MEMORY;
    if (p->n) {
        memcpy(dst->I, p->v[1], p->n * sizeof(float));
        if (arr) memcpy(dst->X, p->v[0], p->n * sizeof(float));
        if (phi) memcpy(dst->phi, p->v[2], p->n * sizeof(float));
    }
    if (!phi) dst->phiValueFormat = VALUE_FORMAT_NULL;
    if (dst->yMin == 0 && dst->yMax == 0) fts_limits(dst);
    return FTSLIB_RESULT_OK;
}

/* Spectrum number idx of a text buffer into dst (dst NULL: just count). Returns the count or -error. */
static int read_text(char *buf, int idx, spectrum_t *dst)
{
    int count = 0, cur = -1, nphi = 1, e;
    points_t p = { 0, 0, { NULL, NULL, NULL } };
    char *line, *save = NULL;
    for (line = strtok_r(buf, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
        char *k = NULL, *v = NULL, *q;
        while (*line == ' ' || *line == '\t') line++;
        if (!strncmp(line, "#FTSSpectrum", 12) || !strncmp(line, "##TITLE=", 8) || !strncmp(line, "<Spectrum>", 10)) {
            cur = count++;
            continue;
        }
        if (cur < 0 && *line && !strchr("#<", *line)) cur = count++; /* plain x,y columns without a header */
        if (cur != idx || !dst) continue;
        if (!strncmp(line, "##$", 3)) k = line + 3, v = strchr(k, '=');
        else if (!strncmp(line, "<H k=\"", 6)) k = line + 6, v = strstr(k, "\">");
        else if (*line == '#' && line[1] != '#') k = line + 1, v = strpbrk(k, ",\t");
        if (k && v) {
            int xml = *v == '"';
            *v = 0, v += xml ? 2 : 1;
            if (xml && (q = strstr(v, "</H>"))) { /* unescape &amp; &lt; &gt; */
                char *o = v, *c = v;
                for (*q = 0; *c; c++) {
                    *o++ = *c != '&' ? *c : c[1] == 'l' ? '<' : c[1] == 'g' ? '>' : '&';
                    if (*c == '&' && strchr(c, ';')) c = strchr(c, ';');
                }
                *o = 0;
            }
            set_field(dst, k, v);
            continue;
        }
        if (*line == '#' || (*line == '<' && strncmp(line, "<P ", 3))) continue;
        {
            double val[3];
            int nv = 0;
            char *c = line, *end;
            while (*c && nv < 3) {
                val[nv] = strtod(c, &end);
                if (end == c) c++; else nv++, c = end;
            }
            if (nv >= 2) {
                if (nv < 3) nphi = 0;
                if (add_point(&p, val, nv)) { count = -FTSLIB_OUT_OF_MEMORY; break; }
            }
        }
    }
    if (dst && count > 0) {
        if (idx >= count) count = -FTSLIB_INVALID_ARGUMENT;
        else if (!p.n) count = -FTSLIB_FILE_ERROR; /* no data points */
        else if ((e = finish(dst, &p, nphi && p.n))) count = -e;
    }
    free(p.v[0]), free(p.v[1]), free(p.v[2]);
    return count;
}

/* ---- SPF2: "SPF2", count, then per spectrum its header size, the header and the arrays ---- */
static void write_spf2(FILE *f, spectrum_t **sp, uint32_t n)
{
    uint32_t k, hs = sizeof(spectrum_t);
    fwrite("SPF2", 1, 4, f), fwrite(&n, 4, 1, f);
    for (k = 0; k < n; k++) {
        spectrum_t h = *sp[k];
        h.I = h.X = h.phi = NULL, h.capacityI = h.capacityX = h.capacityPhi = 0;
        fwrite(&hs, 4, 1, f), fwrite(&h, hs, 1, f), fwrite(sp[k]->I, sizeof(float), h.length, f);
        if (h.xValueFormat == VALUE_FORMAT_ARRAY) fwrite(sp[k]->X, sizeof(float), h.length, f);
        if (has_phi(sp[k])) fwrite(sp[k]->phi, sizeof(float), h.length, f);
    }
}

static int read_spf2(const char *b, size_t len, int idx, spectrum_t *dst)
{
    uint32_t n, k, hs;
    size_t o = 8;
    if (len < 8) return -FTSLIB_FILE_ERROR;
    memcpy(&n, b + 4, 4);
    if (!dst) return (int)n;
    if ((uint32_t)idx >= n) return -FTSLIB_INVALID_ARGUMENT;
    for (k = 0; k <= (uint32_t)idx; k++) {
        spectrum_t h;
        int x, p;
        if (o + 4 > len || (memcpy(&hs, b + o, 4), hs != sizeof h) || o + 4 + hs > len) return -FTSLIB_FILE_ERROR;
        memcpy(&h, b + o + 4, hs), o += 4 + hs;
        x = h.xValueFormat == VALUE_FORMAT_ARRAY, p = h.phiValueFormat == VALUE_FORMAT_ARRAY;
        if (o + (size_t)h.length * 4 * (1 + x + p) > len) return -FTSLIB_FILE_ERROR;
        if (k == (uint32_t)idx) {
            h.I = dst->I, h.X = dst->X, h.phi = dst->phi;
            h.capacityI = dst->capacityI, h.capacityX = dst->capacityX, h.capacityPhi = dst->capacityPhi;
            *dst = h;
            if (fts_resize(dst, h.length, x, p)) return -FTSLIB_OUT_OF_MEMORY;
            memcpy(dst->I, b + o, h.length * 4);
            if (x) memcpy(dst->X, b + o + h.length * 4, h.length * 4);
            if (p) memcpy(dst->phi, b + o + h.length * 4 * (1 + x), h.length * 4);
        }
        o += (size_t)h.length * 4 * (1 + x + p);
    }
    return (int)n;
}

/* ---- MATLAB 5 MAT ---- */
static void mat_var(FILE *f, const char *name, int cls, int type, int esize, const void *data, uint32_t n)
{
    static const char zero[8] = { 0 };
    uint32_t nl = (uint32_t)strlen(name), pn = (nl + 7) & ~7u, db = n * esize, pd = (db + 7) & ~7u;
    uint32_t t[] = { 14, 16 + 16 + 8 + pn + 8 + pd, 6, 8, (uint32_t)cls, 0, 5, 8, 1, n, 1, nl };
    fwrite(t, 4, 12, f), fwrite(name, 1, nl, f), fwrite(zero, 1, pn - nl, f);
    t[0] = (uint32_t)type, t[1] = db;
    fwrite(t, 4, 2, f), fwrite(data, 1, db, f), fwrite(zero, 1, pd - db, f);
}

static void write_mat(FILE *f, spectrum_t **sp, uint32_t n)
{
    char h[128];
    uint32_t k, i;
    memset(h, ' ', 116), memset(h + 116, 0, 12);
    memcpy(h, "MATLAB 5.0 MAT-file, written by the FTSLib stand-in", 51);
    h[124] = 0, h[125] = 1, h[126] = 'I', h[127] = 'M';
    fwrite(h, 1, 128, f);
    for (k = 0; k < n; k++) {
        spectrum_t *s = sp[k];
        uint32_t m = s->length > NFIELDS ? s->length : NFIELDS, nl = (uint32_t)strlen(s->name);
        double *d = malloc(m * sizeof(double));
        uint16_t *c = malloc((nl + 1) * 2);
        char name[16];
        if (!d || !c) { free(d), free(c); return; }
        for (i = 0; i < s->length; i++) d[i] = fts_x(s, i);
        snprintf(name, sizeof name, "x%u", k + 1), mat_var(f, name, 6, 9, 8, d, s->length);
        for (i = 0; i < s->length; i++) d[i] = s->I[i];
        snprintf(name, sizeof name, "y%u", k + 1), mat_var(f, name, 6, 9, 8, d, s->length);
        if (has_phi(s)) {
            for (i = 0; i < s->length; i++) d[i] = s->phi[i];
            snprintf(name, sizeof name, "p%u", k + 1), mat_var(f, name, 6, 9, 8, d, s->length);
        }
        for (i = 0; i < nl; i++) c[i] = (unsigned char)s->name[i];
        snprintf(name, sizeof name, "n%u", k + 1), mat_var(f, name, 4, 4, 2, c, nl);
        for (i = 0; i < NFIELDS; i++) d[i] = fields[i].type == S ? 0 : get_num(s, (int)i);
        snprintf(name, sizeof name, "h%u", k + 1), mat_var(f, name, 6, 9, 8, d, NFIELDS);
        free(d), free(c);
    }
}

/* element tag at b: type, size, data offset, total length (small elements packed in 8 bytes) */
static int mat_tag(const char *b, size_t len, size_t o, uint32_t *type, uint32_t *size, size_t *data, size_t *next)
{
    uint32_t t[2];
    if (o + 8 > len) return 1;
    memcpy(t, b + o, 8);
    if (t[0] >> 16) *type = t[0] & 0xffff, *size = t[0] >> 16, *data = o + 4, *next = o + 8;
    else *type = t[0], *size = t[1], *data = o + 8, *next = o + 8 + ((t[1] + 7) & ~7u);
    return *next > len || *data + *size > len;
}

static int read_mat(const char *b, size_t len, int idx, spectrum_t *dst)
{
    size_t o = 128, d, nx, sub;
    uint32_t type, size, i, count = 0, nvals[3] = { 0, 0, 0 };
    double *vals[3] = { NULL, NULL, NULL };
    int e = 0, want = idx + 1;
    if (dst) clear_header(dst);
    while (!mat_tag(b, len, o, &type, &size, &d, &nx)) {
        uint32_t et, es, cls, dims[2], k = 0;
        size_t ed, en;
        char name[64] = "";
        o = nx;
        if (type != 14) continue;
        if (mat_tag(b, len, d, &et, &es, &ed, &en)) break; /* array flags */
        cls = (unsigned char)b[ed];
        if (mat_tag(b, len, en, &et, &es, &ed, &en) || es < 8) break; /* dimensions */
        memcpy(dims, b + ed, 8);
        if (mat_tag(b, len, en, &et, &es, &ed, &en)) break; /* name */
        memcpy(name, b + ed, es < 63 ? es : 63);
        if (mat_tag(b, len, en, &et, &es, &ed, &sub)) break; /* real part */
        if (name[0] == 'y' && (uint32_t)atoi(name + 1) > count) count = (uint32_t)atoi(name + 1);
        if (!dst || atoi(name + 1) != want || !strchr("xyphn", name[0])) continue;
        if (name[0] == 'n') {
            for (i = 0; i < es / 2 && i < sizeof dst->name - 1; i++) dst->name[i] = b[ed + 2 * i];
            continue;
        }
        if (et != 9 || cls != 6) { e = FTSLIB_FILE_ERROR; break; }
        k = name[0] == 'x' ? 0 : name[0] == 'y' ? 1 : 2;
        if (name[0] == 'h') {
            for (i = 0; i < es / 8 && i < NFIELDS; i++) if (fields[i].type != S) { double v; memcpy(&v, b + ed + 8 * i, 8); set_num(dst, (int)i, v); }
            continue;
        }
        free(vals[k]);
        if (!(vals[k] = malloc(es + 8))) { e = FTSLIB_OUT_OF_MEMORY; break; }
        memcpy(vals[k], b + ed, es), nvals[k] = es / 8;
        (void)dims;
    }
    if (dst && !e) {
        points_t p = { 0, 0, { NULL, NULL, NULL } };
        if (!nvals[1] || (uint32_t)idx >= count) e = FTSLIB_INVALID_ARGUMENT;
        for (i = 0; !e && i < nvals[1]; i++) {
            double v[3] = { i < nvals[0] ? vals[0][i] : i, vals[1][i], i < nvals[2] ? vals[2][i] : 0 };
            if (add_point(&p, v, 3)) e = FTSLIB_OUT_OF_MEMORY;
        }
        if (!e) e = finish(dst, &p, nvals[2] == nvals[1]);
        free(p.v[0]), free(p.v[1]), free(p.v[2]);
    }
    free(vals[0]), free(vals[1]), free(vals[2]);
    return e ? -e : (int)count;
}

/* ---- Galactic SPC (new format 0x4B, one spectrum, x array, float y) ---- */
static int spc_xtype(int u) { return u == X_WAVENUMBER ? 1 : u == X_NM_VAC || u == X_NM_AIR ? 3 : 0; }

static void write_spc(FILE *f, const spectrum_t *s)
{
    unsigned char h[512] = { 0 }, sub[32] = { 0 }, lh[64] = { 0 };
    int32_t n = (int32_t)s->length, one = 1, lo, t;
    double x0 = s->length ? fts_x(s, 0) : 0, x1 = s->length ? fts_x(s, s->length - 1) : 0;
    char *log = NULL;
    size_t loglen = 0;
    uint32_t i;
    FILE *m = open_memstream(&log, &loglen);
    for (i = 0; m && i < NFIELDS; i++) put_field(m, s, (int)i, "%s=%s\r\n");
    if (m) fclose(m);
    h[0] = 0x80, h[1] = 0x4B, h[3] = 0x80;
    memcpy(h + 4, &n, 4), memcpy(h + 8, &x0, 8), memcpy(h + 16, &x1, 8), memcpy(h + 24, &one, 4);
    h[28] = (unsigned char)spc_xtype(s->xAxisUnit);
    snprintf((char *)h + 88, 130, "%.129s", s->name);
    lo = 512 + 4 * n + 32 + 4 * n;
    memcpy(h + 248, &lo, 4);
    sub[1] = 0x80, memcpy(sub + 12, &n, 4);
    fwrite(h, 1, 512, f);
    for (i = 0; i < s->length; i++) { float x = (float)fts_x(s, i); fwrite(&x, 4, 1, f); }
    fwrite(sub, 1, 32, f), fwrite(s->I, 4, s->length, f);
    t = (int32_t)(64 + loglen), memcpy(lh, &t, 4), memcpy(lh + 4, &t, 4), t = 64, memcpy(lh + 8, &t, 4);
    fwrite(lh, 1, 64, f), fwrite(log, 1, loglen, f);
    free(log);
}

static int read_spc(const char *b, size_t len, int idx, spectrum_t *dst)
{
    int32_t n, lo, txt;
    uint32_t i, flags = (unsigned char)b[0];
    size_t yo;
    points_t p = { 0, 0, { NULL, NULL, NULL } };
    double first, last;
    int e = 0;
    if (!dst) return 1;
    if (idx) return -FTSLIB_INVALID_ARGUMENT;
    memcpy(&n, b + 4, 4), memcpy(&first, b + 8, 8), memcpy(&last, b + 16, 8), memcpy(&lo, b + 248, 4);
    yo = 512 + ((flags & 0x80) ? 4 * (size_t)n : 0) + 32;
    if (n < 0 || yo + 4 * (size_t)n > len || (unsigned char)b[3] != 0x80) return -FTSLIB_FILE_ERROR;
    clear_header(dst);
    snprintf(dst->name, sizeof dst->name, "%.130s", b + 88);
    dst->xAxisUnit = b[28] == 1 ? X_WAVENUMBER : b[28] == 3 ? X_NM_VAC : 0, dst->type = TYPE_EMISSION;
    if (lo > 0 && (size_t)lo + 64 <= len) { /* log block: Key=Value lines */
        char *t, *line, *save = NULL;
        memcpy(&txt, b + lo + 8, 4);
        if (txt > 0 && (size_t)lo + txt <= len && (t = malloc(len - lo - txt + 1))) {
            memcpy(t, b + lo + txt, len - lo - txt), t[len - lo - txt] = 0;
            for (line = strtok_r(t, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
                char *v = strchr(line, '=');
                if (v) *v = 0, set_field(dst, line, v + 1);
            }
            free(t);
        }
    }
    for (i = 0; i < (uint32_t)n && !e; i++) {
        float x, y;
        double v[2];
        if (flags & 0x80) memcpy(&x, b + 512 + 4 * i, 4); else x = (float)(n > 1 ? first + i * (last - first) / (n - 1) : first);
        memcpy(&y, b + yo + 4 * i, 4), v[0] = x, v[1] = y;
        e = add_point(&p, v, 2);
    }
    if (!e) e = finish(dst, &p, 0);
    free(p.v[0]), free(p.v[1]), free(p.v[2]);
    return e ? -e : 1;
}

/* ---- zip with one stored entry ---- */
static uint32_t crc32(const unsigned char *p, size_t n)
{
    uint32_t c = 0xffffffffu;
    int k;
    while (n--) for (c ^= *p++, k = 0; k < 8; k++) c = c & 1 ? (c >> 1) ^ 0xedb88320u : c >> 1;
    return ~c;
}

static void put16(unsigned char *p, uint32_t v) { p[0] = (unsigned char)v, p[1] = (unsigned char)(v >> 8); }
static void put32(unsigned char *p, uint32_t v) { put16(p, v & 0xffff), put16(p + 2, v >> 16); }
static uint32_t get32(const char *p) { const unsigned char *u = (const unsigned char *)p; return u[0] | u[1] << 8 | u[2] << 16 | (uint32_t)u[3] << 24; }

static void write_zip(FILE *f, const char *entry, const char *data, size_t n)
{
    unsigned char l[30] = { 'P', 'K', 3, 4, 10 }, c[46] = { 'P', 'K', 1, 2, 20, 0, 10 }, e[22] = { 'P', 'K', 5, 6 };
    uint32_t crc = crc32((const unsigned char *)data, n), nl = (uint32_t)strlen(entry);
    time_t now = time(NULL);
    struct tm t;
    localtime_r(&now, &t); /* DOS time and date of saving */
    put16(l + 10, (uint32_t)(t.tm_hour << 11 | t.tm_min << 5 | t.tm_sec / 2));
    put16(l + 12, (uint32_t)((t.tm_year - 80) << 9 | (t.tm_mon + 1) << 5 | t.tm_mday));
    put32(l + 14, crc), put32(l + 18, (uint32_t)n), put32(l + 22, (uint32_t)n), put16(l + 26, nl);
    memcpy(c + 12, l + 10, 16), put16(c + 28, nl);
    put16(e + 8, 1), put16(e + 10, 1), put32(e + 12, 46 + nl), put32(e + 16, 30 + nl + (uint32_t)n);
    fwrite(l, 1, 30, f), fwrite(entry, 1, nl, f), fwrite(data, 1, n, f);
    fwrite(c, 1, 46, f), fwrite(entry, 1, nl, f), fwrite(e, 1, 22, f);
}

/* ---- dispatch ---- */
static int read_any(char *b, size_t len, int idx, spectrum_t *dst)
{
    if (len >= 30 && !memcmp(b, "PK\3\4", 4)) {
        size_t o = 30 + (unsigned char)b[26] + ((unsigned char)b[27] << 8) + (unsigned char)b[28] + ((unsigned char)b[29] << 8);
        uint32_t n = get32(b + 18);
        if (b[8] || b[9] || o + n > len) return -FTSLIB_FILE_ERROR; /* stored entries only */
        memmove(b, b + o, n), b[n] = 0;
        return read_any(b, n, idx, dst);
    }
    if (len >= 8 && !memcmp(b, "SPF2", 4)) return read_spf2(b, len, idx, dst);
    if (len >= 128 && !memcmp(b, "MATLAB 5.0", 10)) return read_mat(b, len, idx, dst);
    if (len >= 512 && (unsigned char)b[1] == 0x4B) return read_spc(b, len, idx, dst);
    if (dst) clear_header(dst);
    return read_text(b, idx, dst);
}

static int read_file(const char *path, int idx, spectrum_t *dst)
{
    FILE *f;
    char *b;
    long len;
    int r;
    if (!path) return -FTSLIB_NULL_POINTER;
    if (!(f = fopen(path, "rb"))) return -FTSLIB_FILE_ERROR;
    fseek(f, 0, SEEK_END), len = ftell(f), fseek(f, 0, SEEK_SET);
    if (len < 0 || !(b = malloc((size_t)len + 1))) { fclose(f); return -FTSLIB_OUT_OF_MEMORY; }
    b[len] = 0;
    r = fread(b, 1, (size_t)len, f) == (size_t)len ? read_any(b, (size_t)len, idx, dst) : -FTSLIB_FILE_ERROR;
    fclose(f), free(b);
    return r;
}

int FTS_CountSpectraInFile(char *path)
{
    int r = read_file(path, 0, NULL);
    return r < 0 ? 0 : r;
}

int FTS_ReadSpectrum_indexed(spectrum_t *dst, char *path, uint32_t idx)
{
    int r;
    if (!dst) return FTSLIB_NULL_POINTER;
    r = read_file(path, (int)idx, dst);
    return r < 0 ? -r : r == 0 ? FTSLIB_FILE_ERROR : FTSLIB_RESULT_OK;
}

int FTS_WriteSpectra(spectrum_t **sp, uint32_t n, char *path, int fmt)
{
    FILE *f, *m = NULL;
    char *mem = NULL;
    size_t len = 0;
    uint32_t k;
    if (!sp || !path) return FTSLIB_NULL_POINTER;
    for (k = 0; k < n; k++) if (!sp[k] || !sp[k]->I) return FTSLIB_NULL_POINTER;
    if (!n || fmt < SPEC_FILE_FORMAT_SPC || fmt > SPEC_FILE_FORMAT_TXT_ZIP || (fmt == SPEC_FILE_FORMAT_SPC && n > 1))
        return FTSLIB_INVALID_ARGUMENT;
    if (!(f = fopen(path, "wb"))) return FTSLIB_FILE_ERROR;
    switch (fmt) {
    case SPEC_FILE_FORMAT_SPC: write_spc(f, sp[0]); break;
    case SPEC_FILE_FORMAT_SPF2: write_spf2(f, sp, n); break;
    case SPEC_FILE_FORMAT_MAT_V5: write_mat(f, sp, n); break;
    case SPEC_FILE_FORMAT_CSV: write_text(f, sp, n, &styles[0]); break;
    case SPEC_FILE_FORMAT_TXT: write_text(f, sp, n, &styles[1]); break;
    case SPEC_FILE_FORMAT_JDX: write_text(f, sp, n, &styles[2]); break;
    case SPEC_FILE_FORMAT_XML: write_text(f, sp, n, &styles[3]); break;
    default: /* CSV or TXT in a zip, the entry named as the file without ".zip" */
        if ((m = open_memstream(&mem, &len))) {
            const char *base = strrchr(path, '/') ? strrchr(path, '/') + 1 : path;
            char entry[256];
            write_text(m, sp, n, &styles[fmt == SPEC_FILE_FORMAT_CSV_ZIP ? 0 : 1]);
            fclose(m);
            snprintf(entry, sizeof entry, "%s", base);
            if (strlen(entry) > 4 && !strcmp(entry + strlen(entry) - 4, ".zip")) entry[strlen(entry) - 4] = 0;
            write_zip(f, entry, mem, len);
            free(mem);
        }
    }
    return fclose(f) ? FTSLIB_FILE_ERROR : FTSLIB_RESULT_OK;
}

int FTS_WriteSpectrum(spectrum_t *s, char *path, int fmt) { return FTS_WriteSpectra(&s, 1, path, fmt); }

/* ---- the library's traces: slot 0 of FTSTraceData is the read buffer ---- */
#define TRACES 64
static spectrum_t *traces[TRACES];
static FTSTraceData trace_data;

static spectrum_t *slot(uint32_t i)
{
    if (i >= TRACES) return NULL;
    if (!traces[i] && (traces[i] = calloc(1, sizeof(spectrum_t)))) traces[i]->xValueFormat = VALUE_FORMAT_MIN_MAX, traces[i]->type = TYPE_EMISSION;
    return traces[i];
}

FTSTraceData *FTS_GetFTSTraceData(void)
{
    trace_data.spectrum = slot(0);
    return &trace_data;
}

int FTS_Trace_Allocate(uint32_t i, uint32_t n, uint8_t addX)
{
    spectrum_t *s = slot(i);
    if (!s) return FTSLIB_INVALID_ARGUMENT;
    if (fts_resize(s, n, addX, 0)) return FTSLIB_OUT_OF_MEMORY;
    if (addX) s->xValueFormat = VALUE_FORMAT_ARRAY;
    return FTSLIB_RESULT_OK;
}

int FTS_Trace_Clear(uint32_t i)
{
    if (i >= TRACES) return FTSLIB_INVALID_ARGUMENT;
    if (traces[i]) free(traces[i]->I), free(traces[i]->X), free(traces[i]->phi), free(traces[i]), traces[i] = NULL;
    return FTSLIB_RESULT_OK;
}

/* The spectra of a file into traces first, first + 1, ... (at most max of them, all if max < 0); *read = count. */
int FTS_ReadSpectra_Traces(uint32_t first, char *path, int max, uint32_t *read)
{
    int n = FTS_CountSpectraInFile(path), k, e;
    if (read) *read = 0;
    if (!n) return FTSLIB_FILE_ERROR;
    if (max >= 0 && max < n) n = max;
    for (k = 0; k < n; k++) {
        if (!slot(first + k)) return FTSLIB_INVALID_ARGUMENT;
        if ((e = FTS_ReadSpectrum_indexed(traces[first + k], path, (uint32_t)k))) return e;
        if (read) (*read)++;
    }
    return FTSLIB_RESULT_OK;
}
