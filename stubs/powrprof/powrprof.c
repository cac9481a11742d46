/*
 * Stand-in for Windows' power API (powrprof.dll), which this machine doesn't have. Mono finds it
 * for "powrprof.dll" as libpowrprof.so beside the binaries. It keeps power schemes in memory:
 * "Balanced" to start with, active; their friendly names; and the AC and DC value indexes written
 * per scheme, subgroup and setting. The signatures follow PowerAPIs' declarations (C#'s int is
 * 32 bits, its long 64). Duplicating onto a GUID that already names a scheme is refused with
 * ERROR_ALREADY_EXISTS. These entry points answer a fixed value whatever they are asked:
 * CanUserWritePwrScheme true, PowerDeterminePlatformRole PlatformRoleDesktop,
 * CallNtPowerInformation STATUS_NOT_IMPLEMENTED; and PowerReadSettingAttributes,
 * PowerSettingAccessCheck, ReadCurrentAndDefaultPowerSettings, PowerReadValueMax,
 * PowerReadValueMin, PowerReadValueIncrement and PowerReadPossibleValue ERROR_CALL_NOT_IMPLEMENTED.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef struct { uint8_t bytes[16]; } GUID;

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_PARAMETER 87
#define ERROR_CALL_NOT_IMPLEMENTED 120
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_ALREADY_EXISTS 183
#define ERROR_OUTOFMEMORY 14
#define STATUS_NOT_IMPLEMENTED ((int32_t)0xC0000002)

#define ACCESS_SCHEME 16
#define ACCESS_SUBGROUP 17
#define ACCESS_INDIVIDUAL_SETTING 18

#define PLATFORM_ROLE_DESKTOP 1
#define MAX_SCHEMES 16
#define MAX_VALUES 64
#define MAX_NAME 128

typedef struct {
    GUID subgroup, setting;
    int32_t ac, dc, acDefault, dcDefault;
    int hasAC, hasDC;
} Value;

typedef struct {
    int used;
    GUID guid;
    uint16_t name[MAX_NAME]; /* UTF-16, null-terminated */
    Value values[MAX_VALUES];
    int valueCount;
} Scheme;

static Scheme schemes[MAX_SCHEMES];
static int activeScheme = -1;

/* {381b4222-f694-41f0-9685-ff5bb260df2e}, laid out as .NET's Guid is in memory. */
static const GUID balancedGuid = {{0x22, 0x42, 0x1b, 0x38, 0x94, 0xf6, 0xf0, 0x41,
                                   0x96, 0x85, 0xff, 0x5b, 0xb2, 0x60, 0xdf, 0x2e}};

static void SetName(Scheme *scheme, const char *ascii)
{
    size_t i;
    for (i = 0; ascii[i] != 0 && i < MAX_NAME - 1; i++)
        scheme->name[i] = (uint16_t)ascii[i];
    scheme->name[i] = 0;
}

static void Start(void)
{
    if (activeScheme >= 0)
        return;
    srand((unsigned)time(NULL) ^ (unsigned)getpid());
    schemes[0].used = 1;
    schemes[0].guid = balancedGuid;
    SetName(&schemes[0], "Balanced");
    activeScheme = 0;
}

static int FindScheme(const GUID *guid)
{
    int i;
    Start();
    if (guid == NULL)
        return -1;
    for (i = 0; i < MAX_SCHEMES; i++)
        if (schemes[i].used && memcmp(&schemes[i].guid, guid, sizeof(GUID)) == 0)
            return i;
    return -1;
}

static Value *FindValue(Scheme *scheme, const GUID *subgroup, const GUID *setting, int create)
{
    int i;
    for (i = 0; i < scheme->valueCount; i++)
        if (memcmp(&scheme->values[i].subgroup, subgroup, sizeof(GUID)) == 0 &&
            memcmp(&scheme->values[i].setting, setting, sizeof(GUID)) == 0)
            return &scheme->values[i];
    if (!create || scheme->valueCount == MAX_VALUES)
        return NULL;
    memset(&scheme->values[scheme->valueCount], 0, sizeof(Value));
    scheme->values[scheme->valueCount].subgroup = *subgroup;
    scheme->values[scheme->valueCount].setting = *setting;
    return &scheme->values[scheme->valueCount++];
}

static size_t NameBytes(const uint16_t *name)
{
    size_t n = 0;
    while (name[n] != 0)
        n++;
    return (n + 1) * sizeof(uint16_t);
}

/* Copies size bytes to buffer, or says how many are needed. */
static int32_t Answer(const void *data, int32_t dataSize, uint8_t *buffer, int32_t *bufferSize)
{
    if (bufferSize == NULL)
        return ERROR_INVALID_PARAMETER;
    if (buffer == NULL) {
        *bufferSize = dataSize;
        return ERROR_SUCCESS;
    }
    if (*bufferSize < dataSize) {
        *bufferSize = dataSize;
        return ERROR_MORE_DATA;
    }
    memcpy(buffer, data, (size_t)dataSize);
    *bufferSize = dataSize;
    return ERROR_SUCCESS;
}

uint8_t CanUserWritePwrScheme(void)
{
    return 1;
}

int32_t PowerGetActiveScheme(void *root, GUID **active)
{
    Start();
    *active = malloc(sizeof(GUID));
    if (*active == NULL)
        return ERROR_OUTOFMEMORY;
    **active = schemes[activeScheme].guid;
    return ERROR_SUCCESS;
}

int32_t PowerSetActiveScheme(void *root, const GUID *guid)
{
    int i = FindScheme(guid);
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    activeScheme = i;
    return ERROR_SUCCESS;
}

int32_t PowerDeleteScheme(void *root, const GUID *guid)
{
    int i = FindScheme(guid);
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    if (i == activeScheme)
        return ERROR_ACCESS_DENIED;
    schemes[i].used = 0;
    return ERROR_SUCCESS;
}

int32_t PowerDuplicateScheme(void *root, const GUID *source, GUID **destination)
{
    int i = FindScheme(source), j, k;
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    for (j = 0; j < MAX_SCHEMES && schemes[j].used; j++)
        ;
    if (j == MAX_SCHEMES)
        return ERROR_OUTOFMEMORY;
    if (*destination != NULL && FindScheme(*destination) >= 0)
        return ERROR_ALREADY_EXISTS;
    if (*destination == NULL) {
        *destination = malloc(sizeof(GUID));
        if (*destination == NULL)
            return ERROR_OUTOFMEMORY;
        for (k = 0; k < 16; k++)
            (*destination)->bytes[k] = (uint8_t)rand();
        (*destination)->bytes[7] = (uint8_t)(((*destination)->bytes[7] & 0x0f) | 0x40); /* version 4 */
        (*destination)->bytes[8] = (uint8_t)(((*destination)->bytes[8] & 0x3f) | 0x80);
    }
    schemes[j] = schemes[i];
    schemes[j].guid = **destination;
    return ERROR_SUCCESS;
}

/* Names are kept for schemes only. */
int32_t PowerReadFriendlyName(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting,
                              uint8_t *buffer, int32_t *bufferSize)
{
    int i = FindScheme(scheme);
    if (i < 0 || subgroup != NULL || setting != NULL)
        return ERROR_FILE_NOT_FOUND;
    return Answer(schemes[i].name, (int32_t)NameBytes(schemes[i].name), buffer, bufferSize);
}

int32_t PowerWriteFriendlyName(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting,
                               const uint8_t *buffer, int32_t bufferSize)
{
    int i = FindScheme(scheme);
    if (i < 0 || subgroup != NULL || setting != NULL)
        return ERROR_FILE_NOT_FOUND;
    if (buffer == NULL || bufferSize < 2 || bufferSize > (int32_t)sizeof(schemes[i].name))
        return ERROR_INVALID_PARAMETER;
    memcpy(schemes[i].name, buffer, (size_t)bufferSize);
    schemes[i].name[bufferSize / 2 - 1] = 0;
    return ERROR_SUCCESS;
}

/* Schemes, then the subgroups of a scheme and the settings of a subgroup that hold values. */
int32_t PowerEnumerate(void *root, const GUID *scheme, const GUID *subgroup, int32_t accessFlags,
                       int32_t index, uint8_t *buffer, int32_t *bufferSize)
{
    int32_t seen = 0;
    int i, j, k;
    Start();
    if (accessFlags == ACCESS_SCHEME) {
        for (i = 0; i < MAX_SCHEMES; i++)
            if (schemes[i].used && seen++ == index)
                return Answer(&schemes[i].guid, sizeof(GUID), buffer, bufferSize);
        return ERROR_NO_MORE_ITEMS;
    }
    i = FindScheme(scheme);
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    for (j = 0; j < schemes[i].valueCount; j++) {
        const Value *value = &schemes[i].values[j];
        if (accessFlags == ACCESS_SUBGROUP) {
            /* each subgroup once, at its first value */
            for (k = 0; k < j && memcmp(&schemes[i].values[k].subgroup, &value->subgroup, sizeof(GUID)) != 0; k++)
                ;
            if (k == j && seen++ == index)
                return Answer(&value->subgroup, sizeof(GUID), buffer, bufferSize);
        } else if (accessFlags == ACCESS_INDIVIDUAL_SETTING && subgroup != NULL &&
                   memcmp(&value->subgroup, subgroup, sizeof(GUID)) == 0 && seen++ == index) {
            return Answer(&value->setting, sizeof(GUID), buffer, bufferSize);
        }
    }
    return ERROR_NO_MORE_ITEMS;
}

static int32_t WriteIndex(const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t index, int ac)
{
    int i = FindScheme(scheme);
    Value *value;
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    value = FindValue(&schemes[i], subgroup, setting, 1);
    if (value == NULL)
        return ERROR_OUTOFMEMORY;
    if (ac) {
        if (!value->hasAC)
            value->acDefault = index;
        value->ac = index;
        value->hasAC = 1;
    } else {
        if (!value->hasDC)
            value->dcDefault = index;
        value->dc = index;
        value->hasDC = 1;
    }
    return ERROR_SUCCESS;
}

static int32_t ReadIndex(const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t *index, int ac, int isDefault)
{
    int i = FindScheme(scheme);
    const Value *value;
    if (i < 0)
        return ERROR_FILE_NOT_FOUND;
    value = FindValue(&schemes[i], subgroup, setting, 0);
    if (value == NULL || !(ac ? value->hasAC : value->hasDC))
        return ERROR_FILE_NOT_FOUND;
    *index = ac ? (isDefault ? value->acDefault : value->ac) : (isDefault ? value->dcDefault : value->dc);
    return ERROR_SUCCESS;
}

int32_t PowerWriteACValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t index)
{
    return WriteIndex(scheme, subgroup, setting, index, 1);
}

int32_t PowerWriteDCValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t index)
{
    return WriteIndex(scheme, subgroup, setting, index, 0);
}

int32_t PowerReadACValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t *index)
{
    return ReadIndex(scheme, subgroup, setting, index, 1, 0);
}

int32_t PowerReadDCValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t *index)
{
    return ReadIndex(scheme, subgroup, setting, index, 0, 0);
}

int32_t PowerReadACDefaultIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t *index)
{
    return ReadIndex(scheme, subgroup, setting, index, 1, 1);
}

int32_t PowerReadDCDefaultIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, int32_t *index)
{
    return ReadIndex(scheme, subgroup, setting, index, 0, 1);
}

int32_t PowerDeterminePlatformRole(void)
{
    return PLATFORM_ROLE_DESKTOP;
}

int32_t CallNtPowerInformation(int32_t level, void *input, int32_t inputSize, void *output, int32_t outputSize)
{
    return STATUS_NOT_IMPLEMENTED;
}

int32_t PowerReadSettingAttributes(const GUID *subgroup, const GUID *setting)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t PowerSettingAccessCheck(int32_t accessFlags, const GUID *subgroup)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t ReadCurrentAndDefaultPowerSettings(void *root, const GUID *scheme, const GUID *subgroup, int32_t accessFlags,
                                           int64_t index, uint8_t *buffer, int64_t *bufferSize)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t PowerReadValueMax(void *root, const GUID *subgroup, const GUID *setting, int32_t *value)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t PowerReadValueMin(void *root, const GUID *subgroup, const GUID *setting, int32_t *value)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t PowerReadValueIncrement(void *root, const GUID *subgroup, const GUID *setting, int32_t *value)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}

int32_t PowerReadPossibleValue(void *root, const GUID *subgroup, const GUID *setting, int32_t *type,
                               int32_t index, uint8_t *buffer, int32_t *bufferSize)
{
    return ERROR_CALL_NOT_IMPLEMENTED;
}
