/* Stand-in for visa32.dll, the VISA library through which the CCS plug-in (007) finds its spectrometers:
 * a resource manager session, a resource search that finds one CCS spectrometer (the one TLCCS_64's
 * stand-in simulates), and closing of sessions and find lists. Built into libvisa32.so beside the assemblies. */
#include <string.h>

#define VI_ERROR_RSRC_NFOUND ((int)0xBFFF0011)

/* the one CCS resource: vendor 0x1313, product 0x8089, serial M00123456 */
static const char *resources[] = { "USB0::0x1313::0x8089::M00123456::RAW" };
#define RESOURCE_NUM ((unsigned)(sizeof(resources) / sizeof(resources[0])))

/* the find list hands out the resources one after another */
#define FIND_LIST 0x100u
static unsigned next_resource;

int viOpenDefaultRM(unsigned *vi)
{
    *vi = 1;
    return 0;
}

int viFindRsrc(unsigned sesn, const char *expr, unsigned *findList, unsigned *retCnt, char *desc)
{
    (void)sesn; (void)expr;
    if (0 == RESOURCE_NUM) {
        *retCnt = 0;
        return VI_ERROR_RSRC_NFOUND;
    }
    strcpy(desc, resources[0]);
    *retCnt = RESOURCE_NUM;
    *findList = FIND_LIST;
    next_resource = 1;
    return 0;
}

int viFindNext(unsigned findList, char *desc)
{
    (void)findList;
    if (next_resource >= RESOURCE_NUM)
        return VI_ERROR_RSRC_NFOUND;
    strcpy(desc, resources[next_resource++]);
    return 0;
}

int viClose(unsigned vi)
{
    (void)vi;
    return 0;
}
