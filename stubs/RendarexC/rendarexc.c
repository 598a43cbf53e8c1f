/* Stand-in for RendarexC.dll, the native helper library that DortaTo (002) calls: min/max of a float range,
 * the processor count, and the index <-> value mapping of ascending float/double arrays (DataSet_FloatArray,
 * DataSet_DoubleArray). Built into libRendarexC.so beside the assemblies. */
#include <unistd.h>

void P_CalcMinMax_c(const float *data, int start, int stop, float *min, float *max)
{
    int i;
    *min = data[start];
    *max = data[start];
    for (i = start + 1; i <= stop; i++) {
        if (data[i] < *min) *min = data[i];
        if (data[i] > *max) *max = data[i];
    }
}

int omp_get_num_procs(void)
{
    return (int)sysconf(_SC_NPROCESSORS_ONLN);
}

/* Value at a fractional index: linear interpolation between the two neighbouring samples, clamped to the ends. */
#define GET_AT(T) \
    if (n == 0) return 0; \
    if (idx <= 0) return v[0]; \
    if (idx >= n - 1) return v[n - 1]; \
    { unsigned int i = (unsigned int)idx; double f = idx - i; return v[i] + f * ((double)v[i + 1] - v[i]); }

/* Fractional index of a value in an ascending array (binary search, then linear interpolation), clamped to
 * [0, n-1]. */
#define INDEX_AT(T) \
    unsigned int lo = 0, hi; \
    if (n == 0) return 0; \
    hi = n - 1; \
    if (x <= v[0]) return 0; \
    if (x >= v[hi]) return hi; \
    while (hi - lo > 1) { unsigned int mid = (lo + hi) / 2; if (v[mid] <= x) lo = mid; else hi = mid; } \
    return v[hi] == v[lo] ? lo : lo + (x - v[lo]) / ((double)v[hi] - v[lo]);

double P_GetAt_f(double idx, const float *v, unsigned int n) { GET_AT(float) }
double P_GetAt_d(double idx, const double *v, unsigned int n) { GET_AT(double) }
double P_TryGetIndexAtValue_f(double x, const float *v, unsigned int n) { INDEX_AT(float) }
double P_TryGetIndexAtValue_d(double x, const double *v, unsigned int n) { INDEX_AT(double) }
