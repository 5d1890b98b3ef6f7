/*
 * Part of the stand-in for the platform's server SDK library: global modules (those in no process) and the
 * bindings of global variables, the global script, platform and solution settings (kept by name in g.settings),
 * and the licence dongle, which the stand-in doesn't have: every dongle call is refused with IMVS_EC_NO_DONGLE.
 */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "platform.h"

#define CHECK_HANDLE(h) if (!find_handle(h)) return IMVS_EC_HANDLE

/* IMVS_BIND_GLOBALVAR_PARAM_INFO, and IMVS_UNBIND_GLOBALVAR_PARAM_INFO of the same layout. */
typedef struct
{
    unsigned nModuleId;
    char strParamName[STR_LEN];
    int eVarType, eIndexType;
    char strIndexConstant[STR_LEN];
    int nBoundModuleId;
    char byParamName[STR_LEN];
    int eGlobalVarType;
} BIND_INFO;

typedef struct
{
    unsigned nNum;
    BIND_INFO ast[128];
} BIND_LIST;

typedef struct
{
    int nTotalNum, nNum;
    BIND_INFO ast[128];
} GET_BIND_LIST;

typedef struct
{
    unsigned nIsAutoLoad;
    char strSolutionPath[STR_LEN];
} AUTO_LOAD_SOLUTION_INFO;

typedef struct
{
    unsigned nProcessID, nModuleID;
    char strParamName[STR_LEN];
} CUSTOM_SUBSCRIBE_INFO;

typedef struct
{
    int nTotalNum, nNum;
    CUSTOM_SUBSCRIBE_INFO ast[32];
} GET_CUSTOM_SUBSCRIBE_INFO_LIST;

typedef struct
{
    char strVersion[STR_LEN];
    unsigned nProcessNum, nModuleNum;
} PLATFORM_DETAILED_INFO;

static BIND_INFO *binds;
static int bindCount;
static int scriptRunning;
static Value *scriptParams;


API int IMVS_SaveSolution(void *h, const char *path, const char *password, void *data, unsigned dataLen);

/* ---- global modules and variables ---- */

/* The kind asked of IMVS_GetModuleListByType, from the module's type: 1 camera image source, 2 image source,
   4 file, 3 any other (algorithm) module. */
static unsigned module_kind(Module *m)
{
    return strstr(m->type, "Camera") ? 1 : strstr(m->type, "ImageSource") ? 2 : strstr(m->type, "File") ? 4 : 3;
}

/* The modules of kind (0: all), only global ones (in no process) when globalOnly is set. */
static int picks_kind(Module *m, unsigned kind, unsigned globalOnly)
{
    return (!kind || module_kind(m) == kind) && (!globalOnly || !m->procId);
}

API int IMVS_GetModuleListByType(void *h, unsigned kind, ModuleInfoList **list)
{
    CHECK_HANDLE(h);
    if (kind > 4)
        return IMVS_EC_PARAM;
    lock();
    *list = list_modules(picks_kind, kind, 0);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetAllGlobalModule(void *h, ModuleInfoList **list)
{
    CHECK_HANDLE(h);
    lock();
    *list = list_modules(picks_kind, 0, 1);
    unlock();
    return IMVS_EC_OK;
}

static int find_bind(unsigned moduleId, const char *paramName)
{
    for (int i = 0; i < bindCount; i++)
        if (binds[i].nModuleId == moduleId && strncmp(binds[i].strParamName, paramName, STR_LEN) == 0)
            return i;
    return -1;
}

API int IMVS_BindGlobalVarParam(void *h, BIND_LIST *list)
{
    CHECK_HANDLE(h);
    if (!list || list->nNum > 128)
        return IMVS_EC_PARAM;
    lock();
    int ret = IMVS_EC_OK;
    for (unsigned i = 0; i < list->nNum; i++)
    {
        BIND_INFO *b = &list->ast[i];
        if (!find_module(b->nModuleId))
        {
            ret = IMVS_EC_NOT_FOUND;
            continue;
        }
        int at = find_bind(b->nModuleId, b->strParamName);
        if (at < 0)
        {
            binds = realloc(binds, (bindCount + 1) * sizeof(BIND_INFO));
            at = bindCount++;
        }
        binds[at] = *b;
    }
    unlock();
    return ret;
}

API int IMVS_UnBindGlobalVarParam(void *h, BIND_LIST *list)
{
    CHECK_HANDLE(h);
    if (!list || list->nNum > 128)
        return IMVS_EC_PARAM;
    lock();
    int ret = IMVS_EC_OK;
    for (unsigned i = 0; i < list->nNum; i++)
    {
        int at = find_bind(list->ast[i].nModuleId, list->ast[i].strParamName);
        if (at < 0)
            ret = IMVS_EC_NOT_FOUND;
        else
            binds[at] = binds[--bindCount];
    }
    unlock();
    return ret;
}

API int IMVS_GetBindGlobalVarParam(void *h, unsigned moduleId, int index, int queNum, GET_BIND_LIST *list)
{
    CHECK_HANDLE(h);
    if (!list || index < 0 || queNum < 0)
        return IMVS_EC_PARAM;
    lock();
    memset(list, 0, sizeof *list);
    for (int i = 0; i < bindCount; i++)
        if (binds[i].nModuleId == moduleId && list->nTotalNum++ >= index && list->nNum < queNum && list->nNum < 128)
            list->ast[list->nNum++] = binds[i];
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetVarReportState(void *h, unsigned moduleId, int state)
{
    char name[64];
    CHECK_HANDLE(h);
    lock();
    int found = find_module(moduleId) != NULL;
    snprintf(name, sizeof name, "VarReportState.%u", moduleId);
    if (found)
        setting_set(name, (unsigned)state);
    unlock();
    return found ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* ---- the global script ---- */

API int IMVS_OpenGlobalScriptInteface(void *h)
{
    CHECK_HANDLE(h);
    return IMVS_EC_OK;
}

API int IMVS_ExecuteOnce4GlobalScript(void *h)
{
    int report = 0;
    CHECK_HANDLE(h);
    if (scriptRunning)
        return IMVS_EC_STARTED;
    emit(41, &report); /* IMVS_GLOBALSCRIPT_REPORTDATA_INFO */
    return IMVS_EC_OK;
}

API int IMVS_ContinousRunStart4GlobalScript(void *h)
{
    CHECK_HANDLE(h);
    if (scriptRunning)
        return IMVS_EC_STARTED;
    scriptRunning = 1;
    return IMVS_EC_OK;
}

API int IMVS_StopExecute4GlobalScript(void *h)
{
    CHECK_HANDLE(h);
    scriptRunning = 0;
    return IMVS_EC_OK;
}

/* "name=value" sets one parameter of the global script. */
API int IMVS_SetParamValue4GlobalScript(void *h, const char *data)
{
    char name[STR_LEN];
    CHECK_HANDLE(h);
    const char *eq = data ? strchr(data, '=') : NULL;
    if (!eq || eq == data || eq - data >= STR_LEN)
        return IMVS_EC_PARAM;
    copy_str(name, data, eq - data + 1);
    lock();
    value_set(&scriptParams, name, V_STRING, eq + 1, strlen(eq + 1) + 1, 1);
    unlock();
    return IMVS_EC_OK;
}

/* Gives the value of the parameter named by req; dataSize gets its length with the NUL. */
API int IMVS_GetParamValue4GlobalScript(void *h, const char *req, unsigned size, char *out, int *dataSize)
{
    CHECK_HANDLE(h);
    if (!req || !out || !dataSize)
        return IMVS_EC_PARAM;
    int ret = IMVS_EC_OK;
    lock();
    Value *v = value_find(scriptParams, req);
    if (!v)
        ret = IMVS_EC_NOT_FOUND;
    else if ((unsigned)(*dataSize = v->len) > size)
        ret = IMVS_EC_BUFFER_SMALL;
    else
        memcpy(out, v->data, v->len);
    unlock();
    return ret;
}

/* ---- platform settings ---- */

API int IMVS_GetBuildVersion(unsigned *year, unsigned *month, unsigned *day)
{
    static const char months[] = "JanFebMarAprMayJunJulAugSepOctNovDec";
    char mon[4];
    if (!year || !month || !day || sscanf(__DATE__, "%3s %u %u", mon, day, year) != 3)
        return IMVS_EC_PARAM;
    *month = (unsigned)(strstr(months, mon) - months) / 3 + 1;
    return IMVS_EC_OK;
}

API int IMVS_GetPlatformDetailedInfo(void *h, PLATFORM_DETAILED_INFO *info)
{
    CHECK_HANDLE(h);
    if (!info)
        return IMVS_EC_PARAM;
    lock();
    copy_str(info->strVersion, PLATFORM_VERSION, sizeof info->strVersion);
    info->nProcessNum = info->nModuleNum = 0;
    for (Process *p = g.processes; p; p = p->next)
        info->nProcessNum++;
    for (Module *m = g.modules; m; m = m->next)
        info->nModuleNum++;
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetProcessorInfo(void *h, unsigned *processorNum)
{
    CHECK_HANDLE(h);
    *processorNum = (unsigned)sysconf(_SC_NPROCESSORS_ONLN);
    return IMVS_EC_OK;
}

API int IMVS_SetAdvancedParam(void *h, unsigned maxModuleNum, int silenceRunEnable, unsigned silenceMode)
{
    CHECK_HANDLE(h);
    lock();
    setting_set("MaxModuleNum", maxModuleNum);
    setting_set("SilenceRunEnable", silenceRunEnable != 0);
    setting_set("SilenceMode", silenceMode);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetAutoLoadSolution(void *h, AUTO_LOAD_SOLUTION_INFO *info)
{
    CHECK_HANDLE(h);
    lock();
    setting_set("AutoLoad", info->nIsAutoLoad);
    value_set(&g.settings, "AutoLoadPath", V_STRING, info->strSolutionPath, strnlen(info->strSolutionPath, 255) + 1, 1);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetAutoLoadSolution(void *h, AUTO_LOAD_SOLUTION_INFO *info)
{
    CHECK_HANDLE(h);
    lock();
    Value *v = value_find(g.settings, "AutoLoadPath");
    info->nIsAutoLoad = setting_get("AutoLoad", 0);
    copy_str(info->strSolutionPath, v ? (char *)v->data : "", sizeof info->strSolutionPath);
    unlock();
    return IMVS_EC_OK;
}

/* Settings made of a switch and a number. */
static int set_pair(void *h, const char *on, const char *num, int enable, unsigned n)
{
    CHECK_HANDLE(h);
    lock();
    setting_set(on, enable != 0);
    setting_set(num, n);
    unlock();
    return IMVS_EC_OK;
}

static int get_pair(void *h, const char *on, const char *num, int *enable, unsigned *n)
{
    CHECK_HANDLE(h);
    lock();
    *enable = setting_get(on, 0);
    *n = setting_get(num, 0);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_PF_SetModuleResultBuffer(void *h, int enable, unsigned num) { return set_pair(h, "ResultBufferEnable", "ResultBufferNum", enable, num); }
API int IMVS_PF_GetModuleResultBuffer(void *h, int *enable, unsigned *num) { return get_pair(h, "ResultBufferEnable", "ResultBufferNum", enable, num); }
API int IMVS_SetProcedureReentrant(void *h, int enable, unsigned num) { return set_pair(h, "ReentrantEnable", "ReentrantNum", enable, num); }
API int IMVS_GetProcedureReentrant(void *h, int *enable, unsigned *num) { return get_pair(h, "ReentrantEnable", "ReentrantNum", enable, num); }

/* IMVS_PROCEDURE_RUN_POLICY: one policy per custom index. */
API int IMVS_SetProcedureRunPolicy(void *h, int *policy)
{
    char name[64];
    CHECK_HANDLE(h);
    snprintf(name, sizeof name, "RunPolicy.%d", policy[0]);
    lock();
    setting_set(name, (unsigned)policy[1]);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetProcedureRunPolicy(void *h, int *policy)
{
    char name[64];
    CHECK_HANDLE(h);
    snprintf(name, sizeof name, "RunPolicy.%d", policy[0]);
    lock();
    policy[1] = (int)setting_get(name, 0);
    unlock();
    return IMVS_EC_OK;
}

/* The custom output subscriptions of a process: a byte value holding its CUSTOM_SUBSCRIBE_INFO entries. */
static void custom_name(char *name, unsigned procId)
{
    snprintf(name, 64, "CustomOutput.%u", procId);
}

API int IMVS_SetCustomOutputSubscribeInfo(void *h, CUSTOM_SUBSCRIBE_INFO *info)
{
    char name[64];
    CHECK_HANDLE(h);
    int ret = IMVS_EC_OK;
    lock();
    if (!find_process(info->nProcessID))
        ret = IMVS_EC_NOT_FOUND;
    else
    {
        custom_name(name, info->nProcessID);
        Value *v = value_find(g.settings, name);
        int len = v ? v->len : 0;
        unsigned char *all = malloc(len + sizeof *info);
        if (len)
            memcpy(all, v->data, len);
        memcpy(all + len, info, sizeof *info);
        value_set(&g.settings, name, V_BYTES, all, len + sizeof *info, 1);
        free(all);
    }
    unlock();
    return ret;
}

API int IMVS_GetCustomOutputSubscribeInfo(void *h, unsigned procId, unsigned index, GET_CUSTOM_SUBSCRIBE_INFO_LIST *list)
{
    char name[64];
    CHECK_HANDLE(h);
    custom_name(name, procId);
    lock();
    Value *v = value_find(g.settings, name);
    memset(list, 0, sizeof *list);
    list->nTotalNum = v ? v->len / (int)sizeof(CUSTOM_SUBSCRIBE_INFO) : 0;
    for (unsigned i = index; i < (unsigned)list->nTotalNum && list->nNum < 32; i++)
        memcpy(&list->ast[list->nNum++], v->data + i * sizeof(CUSTOM_SUBSCRIBE_INFO), sizeof(CUSTOM_SUBSCRIBE_INFO));
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_ClearCustomOutputInfo(void *h, unsigned procId)
{
    char name[64];
    CHECK_HANDLE(h);
    custom_name(name, procId);
    lock();
    value_remove(&g.settings, name);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_PF_SetFileSuffixVerify(void *h, int enable)
{
    CHECK_HANDLE(h);
    lock();
    setting_set("FileSuffixVerify", enable != 0);
    unlock();
    return IMVS_EC_OK;
}

/* Saves the open solution where it was loaded or saved, so that it goes on after the client exits. */
API int IMVS_LightSaveSolution(void *h, unsigned recvWaitTime)
{
    char path[sizeof g.solutionPath], password[STR_LEN];
    CHECK_HANDLE(h);
    lock();
    int open = g.solutionOpen;
    copy_str(path, g.solutionPath, sizeof path);
    copy_str(password, g.password, sizeof password);
    unlock();
    return open ? IMVS_SaveSolution(h, path, password, NULL, 0) : IMVS_EC_NO_SOLUTION;
}

API int IMVS_LightSaveSolutionEx(void *h)
{
    return IMVS_LightSaveSolution(h, 0);
}

/* ---- solution settings ---- */

static int set_one(void *h, const char *name, unsigned n)
{
    CHECK_HANDLE(h);
    lock();
    setting_set(name, n);
    unlock();
    return IMVS_EC_OK;
}

static int get_one(void *h, const char *name, unsigned def, unsigned *n)
{
    CHECK_HANDLE(h);
    lock();
    *n = setting_get(name, def);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetDefaultImageBufferNodeNum(void *h, unsigned n) { return set_one(h, "ImageBufferNodeNum", n); }
API int IMVS_GetDefaultImageBufferNodeNum(void *h, unsigned *n) { return get_one(h, "ImageBufferNodeNum", 5, n); }
API int IMVS_SetExecuteDelayTime(void *h, unsigned n) { return set_one(h, "ExecuteDelayTime", n); }
API int IMVS_SetAutoSaveSolState(void *h, unsigned n) { return set_one(h, "AutoSaveSolState", n); }
API int IMVS_GetAutoSaveSolState(void *h, unsigned *n) { return get_one(h, "AutoSaveSolState", 0, n); }

/* A module's own count is kept as setting ImageBufferNodeNum.<id>. */
API int IMVS_PF_SetImageBufferNodeNum(void *h, unsigned moduleId, unsigned n, unsigned callerType)
{
    char name[64];
    CHECK_HANDLE(h);
    lock();
    Module *m = find_module(moduleId);
    snprintf(name, sizeof name, "ImageBufferNodeNum.%u", moduleId);
    if (m)
        setting_set(name, n);
    unlock();
    return m ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

API int IMVS_SetHistoryResultMaxNum(void *h, unsigned normalNum, unsigned groupNum)
{
    set_one(h, "HistoryNormalMax", normalNum);
    return set_one(h, "HistoryGroupMax", groupNum);
}

API int IMVS_GetHistoryResultMaxNum(void *h, unsigned *normalNum, unsigned *groupNum)
{
    get_one(h, "HistoryNormalMax", HISTORY_NORMAL_MAX, normalNum);
    return get_one(h, "HistoryGroupMax", HISTORY_GROUP_MAX, groupNum);
}

API int IMVS_SetSaveImageModuBigFile(void *h, unsigned moduleId, const char *path, int enable)
{
    char name[64];
    CHECK_HANDLE(h);
    int ret = IMVS_EC_OK;
    lock();
    if (!find_module(moduleId))
        ret = IMVS_EC_NOT_FOUND;
    else
    {
        snprintf(name, sizeof name, "BigFileEnable.%u", moduleId);
        setting_set(name, enable != 0);
        snprintf(name, sizeof name, "BigFilePath.%u", moduleId);
        value_set(&g.settings, name, V_STRING, path ? path : "", path ? strlen(path) + 1 : 1, 1);
    }
    unlock();
    return ret;
}

/* path: 260 bytes, as the SDK gives. */
API int IMVS_GetSaveImageModuBigFile(void *h, unsigned moduleId, char *path, int *enable)
{
    char name[64];
    CHECK_HANDLE(h);
    int ret = IMVS_EC_OK;
    lock();
    snprintf(name, sizeof name, "BigFilePath.%u", moduleId);
    Value *v = value_find(g.settings, name);
    if (!find_module(moduleId))
        ret = IMVS_EC_NOT_FOUND;
    else
    {
        copy_str(path, v ? (char *)v->data : "", 260);
        snprintf(name, sizeof name, "BigFileEnable.%u", moduleId);
        *enable = setting_get(name, 0);
    }
    unlock();
    return ret;
}

API int IMVS_SetGlobalConfig(void *h, unsigned moduleId, const char *key, const char *value)
{
    char name[STR_LEN];
    CHECK_HANDLE(h);
    if (!key || !value)
        return IMVS_EC_PARAM;
    snprintf(name, sizeof name, "Config.%u.%s", moduleId, key);
    lock();
    value_set(&g.settings, name, V_STRING, value, strlen(value) + 1, 1);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetGlobalConfig(void *h, unsigned moduleId, const char *key, unsigned size, char *value)
{
    char name[STR_LEN];
    CHECK_HANDLE(h);
    if (!key || !value)
        return IMVS_EC_PARAM;
    snprintf(name, sizeof name, "Config.%u.%s", moduleId, key);
    int ret = IMVS_EC_OK;
    lock();
    Value *v = value_find(g.settings, name);
    if (!v)
        ret = IMVS_EC_NOT_FOUND;
    else if ((unsigned)v->len > size)
        ret = IMVS_EC_BUFFER_SMALL;
    else
        memcpy(value, v->data, v->len);
    unlock();
    return ret;
}

/* A module's full name: "process.group.module", without the process for a module of an independent group. */
static void full_name(Module *m, int independent, char *out, size_t size)
{
    char outer[STR_LEN * 4] = "";
    Module *group = m->groupId ? find_module(m->groupId) : NULL;
    Process *p = find_process(m->procId);
    if (group)
        full_name(group, independent, outer, sizeof outer);
    else if (!independent && p)
        copy_str(outer, p->name, sizeof outer);
    snprintf(out, size, "%s%s%s", outer, outer[0] ? "." : "", m->name);
}

API int IMVS_PF_GetModuleIDByFullName(void *h, const char *fullName, int independent, unsigned *moduleId)
{
    char name[STR_LEN * 4];
    CHECK_HANDLE(h);
    if (!fullName || !moduleId)
        return IMVS_EC_PARAM;
    int ret = IMVS_EC_NOT_FOUND;
    lock();
    for (Module *m = g.modules; m && ret; m = m->next)
    {
        full_name(m, independent, name, sizeof name);
        if (strcmp(name, fullName) == 0)
        {
            *moduleId = m->id;
            ret = IMVS_EC_OK;
        }
    }
    unlock();
    return ret;
}

/* ---- the licence dongle: there is none, every call is refused ---- */

API int IMVS_PF_GetDongleAuthority(void *h) { return IMVS_EC_NO_DONGLE; }
API int IMVS_CheckDataEncryptByDongle(void *h, void *data, unsigned len, int *isEncrypted) { return IMVS_EC_NO_DONGLE; }
API int IMVS_GetEncryptionFromDongle(void *h, void *key, unsigned size, int *containsKey) { return IMVS_EC_NO_DONGLE; }
API int IMVS_DataEncryptByDongle(void *h, void *in, unsigned inLen, void *key, void *out, unsigned outSize, unsigned *outLen) { return IMVS_EC_NO_DONGLE; }
API int IMVS_DataDecryptByDongle(void *h, void *in, unsigned inLen, void *key, void *out, unsigned outSize, unsigned *outLen) { return IMVS_EC_NO_DONGLE; }
API int IMVS_GetDongleSeries(void *h, int *series) { return IMVS_EC_NO_DONGLE; }
API int IMVS_MakeServerReportDongleInfo(void *h, void *info) { return IMVS_EC_NO_DONGLE; }
API int IMVS_GetDongleInfo(void) { return IMVS_EC_NO_DONGLE; }
