/*
 * Part of the stand-in for the platform's server SDK library: handles, the output callback, error texts,
 * the global script process, the advanced parameters read at connection, the server's state (ready event,
 * takeover, third-party software), and the release of handed-out lists.
 */
#include <stdlib.h>
#include <string.h>
#include "platform.h"

typedef struct
{
    unsigned nIp;
    unsigned short nPort;
    unsigned nHandleType;
    unsigned nClientType;
} PLATFORM_BASIC_INFO;

static int globalScriptStarted;

static Handle *new_handle(void)
{
    Handle *h = calloc(1, sizeof(Handle));
    lock();
    h->next = g.handles;
    g.handles = h;
    unlock();
    return h;
}

API int IMVS_CreateHandle(void **handle, PLATFORM_BASIC_INFO *info)
{
    if (!handle || !info)
        return IMVS_EC_PARAM;
    Handle *h = new_handle();
    h->ip = info->nIp;
    h->port = info->nPort;
    *handle = h;
    return IMVS_EC_OK;
}

API int IMVS_PF_CreateHandle(void **handle, const char *serverPath)
{
    if (!handle)
        return IMVS_EC_PARAM;
    Handle *h = new_handle();
    copy_str(h->serverPath, serverPath, sizeof h->serverPath);
    *handle = h;
    return IMVS_EC_OK;
}

API int IMVS_DestroyHandle(void *handle, unsigned takeoverType)
{
    int ret = IMVS_EC_HANDLE;
    lock();
    for (Handle **p = &g.handles; *p; p = &(*p)->next)
        if (*p == handle)
        {
            *p = (*p)->next;
            free(handle);
            ret = IMVS_EC_OK;
            break;
        }
    unlock();
    return ret;
}

API int IMVS_PF_DestroyHandle(void *handle)
{
    return IMVS_DestroyHandle(handle, 0);
}

static int register_callback(void *handle, OutputCallBack callback, void *user)
{
    int ret = IMVS_EC_OK;
    lock();
    Handle *h = find_handle(handle);
    if (h)
    {
        h->callback = callback;
        h->user = user;
    }
    else
        ret = IMVS_EC_HANDLE;
    unlock();
    return ret;
}

API int IMVS_RegisterOutputPlatformInfoCallBack(void *handle, OutputCallBack callback, void *user)
{
    return register_callback(handle, callback, user);
}

API int IMVS_RegisterOutputPlatformInfoCallBack_V32(void *handle, OutputCallBack callback, void *user)
{
    return register_callback(handle, callback, user);
}

API const char *IMVS_PF_GetErrorMsg(unsigned code)
{
    switch ((int)code)
    {
    case IMVS_EC_OK: return "Success.";
    case IMVS_EC_PARAM: return "Invalid parameter.";
    case IMVS_EC_NOT_SUPPORT: return "Not supported.";
    case IMVS_EC_OUT_RANGE: return "Value out of range.";
    case IMVS_EC_HANDLE: return "Invalid handle.";
    case IMVS_EC_NOT_FOUND: return "No object with this id or name.";
    case IMVS_EC_PASSWORD: return "Wrong password.";
    case IMVS_EC_FILE: return "File can't be read or written.";
    case IMVS_EC_NO_DONGLE: return "No dongle found.";
    case IMVS_EC_NO_SOLUTION: return "No solution is open.";
    case IMVS_EC_STARTED: return "Already started.";
    case IMVS_EC_BUFFER_SMALL: return "Buffer too small.";
    default: return "Unknown error.";
    }
}

API int IMVS_StartGlobalScript(void *handle, unsigned transDataSize, char *transData)
{
    if (!find_handle(handle))
        return IMVS_EC_HANDLE;
    if (transData && transDataSize)
        copy_str(transData, "GlobalScript", transDataSize);
    if (globalScriptStarted)
        return IMVS_EC_STARTED;
    globalScriptStarted = 1;
    return IMVS_EC_OK;
}

API int IMVS_GetAdvancedParam(void *handle, unsigned *maxProcessNum, unsigned *maxModuleNum, int *silenceRunEnable, unsigned *silenceMode)
{
    if (!find_handle(handle))
        return IMVS_EC_HANDLE;
    *maxProcessNum = 1024;
    *maxModuleNum = setting_get("MaxModuleNum", 4096);
    *silenceRunEnable = setting_get("SilenceRunEnable", 0);
    *silenceMode = setting_get("SilenceMode", 0);
    return IMVS_EC_OK;
}

/* Nothing waits for the server here: it is always ready. */
API int IMVS_SetServerReadyEvent(void *handle)
{
    return find_handle(handle) ? IMVS_EC_OK : IMVS_EC_HANDLE;
}

/* IMVS_STATUS_TAKEOVER_INFO is empty in the SDK: there is nothing to give. */
API int IMVS_GetTakeoverStatus(void *handle, void *info)
{
    return find_handle(handle) ? IMVS_EC_OK : IMVS_EC_HANDLE;
}

/* No third-party software runs here: the count of the list (nNum, first of IMVS_THIRD_SOFTWARE_INFO_LIST, whose
   entries are empty in the SDK) is 0. */
API int IMVS_GetThirdSoftwareInfo(void *handle, unsigned *count)
{
    if (!find_handle(handle))
        return IMVS_EC_HANDLE;
    *count = 0;
    return IMVS_EC_OK;
}

/* Every list handed out by the stand-in is one malloc'ed block, whatever its memory type. */
API int IMVS_ReleaseDynamicMemory(void *handle, int memType, void *data)
{
    if (!find_handle(handle))
        return IMVS_EC_HANDLE;
    free(data);
    return IMVS_EC_OK;
}

/* FTP is served from a local folder (server.c): there is nothing to release. */
API int IMVS_FtpDeInit(void *handle)
{
    return find_handle(handle) != NULL;
}
