/*
 * Part of the stand-in for the platform's server SDK library: export and import of single processes and group
 * modules. An exported file starts with two header lines, "export process|group <version>" and
 * "password <password>", followed by the process or group in the plain format of platform.c; a file without
 * password opens with any. The calls report begin, progress and end through the callback before they return.
 */
#include <string.h>
#include "platform.h"

/* Info types of the callback (ImvsSdkDefine.InfoType). */
enum
{
    EXPORT_GROUP_BEGIN = 44, EXPORT_GROUP_END, EXPORT_GROUP_PROGRESS,
    IMPORT_GROUP_BEGIN, IMPORT_GROUP_END, IMPORT_GROUP_PROGRESS,
    EXPORT_PROCESS_BEGIN = 55, EXPORT_PROCESS_END, EXPORT_PROCESS_PROGRESS,
    IMPORT_PROCESS_BEGIN, IMPORT_PROCESS_END, IMPORT_PROCESS_PROGRESS
};

typedef struct
{
    unsigned nProcessId;
    char strProcessName[STR_LEN];
    int nErrorCode;
} IMPORT_PROCESS_END_INFO;

typedef struct
{
    char strCurrentVesionInfo[STR_LEN];
} FILE_VERSION_INFO;

static int none;

static int export_to(const char *path, const char *kind, const char *password, Process *p, Module *m, int infoBegin)
{
    FILE *f = path ? fopen(path, "w") : NULL;
    if (!f)
        return IMVS_EC_FILE;
    emit(infoBegin, &none);
    fprintf(f, "export %s %s\npassword %s\n", kind, PLATFORM_VERSION, password ? password : "");
    emit(infoBegin + 2, &none);
    if (p)
        write_process(f, p);
    else
        write_module(f, m);
    int ret = fclose(f) == 0 ? IMVS_EC_OK : IMVS_EC_FILE;
    emit(infoBegin + 1, &ret);
    return ret;
}

/* Opens an exported file of this kind and reads its header; NULL with *ret set when that fails. */
static FILE *open_import(const char *path, const char *kind, const char *password, char *version, int *ret)
{
    char line[STR_LEN * 2], k[16], v[STR_LEN];
    FILE *f = path ? fopen(path, "r") : NULL;
    *ret = IMVS_EC_FILE;
    if (!f)
        return NULL;
    if (fgets(line, sizeof line, f) && sscanf(line, "export %15s %255s", k, v) == 2 && strcmp(k, kind) == 0
        && fgets(line, sizeof line, f) && strncmp(line, "password ", 9) == 0)
    {
        line[strcspn(line, "\r\n")] = 0;
        *ret = !line[9] || strcmp(line + 9, password ? password : "") == 0 ? IMVS_EC_OK : IMVS_EC_PASSWORD;
    }
    if (*ret == IMVS_EC_OK && version)
        copy_str(version, v, STR_LEN);
    if (*ret != IMVS_EC_OK)
    {
        fclose(f);
        f = NULL;
    }
    return f;
}

/* Whether the file keeps its ids, by nIdAllocateWay: 0 keeps them when none is taken, 1 keeps them and
   deletes what holds them, 2 gives new ones. The file is read on from where it was. */
static int keep_ids(FILE *f, unsigned way)
{
    static char line[1 << 16];
    long at = ftell(f);
    unsigned id;
    int taken = 0;
    if (way > 1)
        return 0;
    while (fgets(line, sizeof line, f))
    {
        if (sscanf(line, "process %u", &id) == 1 && find_process(id))
        {
            taken = 1;
            if (way == 1)
                delete_process(id);
        }
        else if (sscanf(line, "module %u", &id) == 1 && find_module(id))
        {
            taken = 1;
            if (way == 1)
                delete_module(id);
        }
    }
    fseek(f, at, SEEK_SET);
    return way == 1 || !taken;
}

static int import_process(void *h, const char *path, const char *password, unsigned way, Process **out)
{
    IMPORT_PROCESS_END_INFO end = { 0 };
    Process *p = NULL;
    int ret;
    *out = NULL;
    if (!find_handle(h))
        return IMVS_EC_HANDLE;
    lock();
    FILE *f = open_import(path, "process", password, NULL, &ret);
    if (f)
    {
        emit(IMPORT_PROCESS_BEGIN, &none);
        emit(IMPORT_PROCESS_PROGRESS, &none);
        read_objects(f, keep_ids(f, way), 0, &p, NULL);
        fclose(f);
        if (p)
        {
            set_modified();
            end.nProcessId = p->id;
            copy_str(end.strProcessName, p->name, sizeof end.strProcessName);
        }
        ret = end.nErrorCode = p ? IMVS_EC_OK : IMVS_EC_FILE;
        emit(IMPORT_PROCESS_END, &end);
    }
    unlock();
    *out = p;
    return ret;
}

/* Imports a group into a process, inside the group module parentId or, with 0, at the process's top level. */
static int import_group(void *h, unsigned procId, unsigned parentId, const char *path, const char *password, unsigned way, Module **out)
{
    Module *m = NULL, *parent;
    int ret = IMVS_EC_NOT_FOUND;
    FILE *f = NULL;
    *out = NULL;
    if (!find_handle(h))
        return IMVS_EC_HANDLE;
    lock();
    parent = find_module(parentId);
    if (find_process(procId) && (!parentId || (parent && parent->procId == procId)))
        f = open_import(path, "group", password, NULL, &ret);
    if (f)
    {
        emit(IMPORT_GROUP_BEGIN, &none);
        emit(IMPORT_GROUP_PROGRESS, &none);
        read_objects(f, keep_ids(f, way), procId, NULL, &m);
        fclose(f);
        if (m)
        {
            m->groupId = parentId;
            set_modified();
        }
        ret = m ? IMVS_EC_OK : IMVS_EC_FILE;
        emit(IMPORT_GROUP_END, &ret);
    }
    unlock();
    *out = m;
    return ret;
}

API int IMVS_ExportProcess(void *h, unsigned procId, const char *path, const char *password)
{
    if (!find_handle(h))
        return IMVS_EC_HANDLE;
    lock();
    Process *p = find_process(procId);
    int ret = p ? export_to(path, "process", password, p, NULL, EXPORT_PROCESS_BEGIN) : IMVS_EC_NOT_FOUND;
    unlock();
    return ret;
}

/* The export is written before any call returns. */
API int IMVS_SyncExportProcess(void *h, unsigned procId, const char *path, const char *password)
{
    return IMVS_ExportProcess(h, procId, path, password);
}

API int IMVS_ImportProcess(void *h, const char *path, const char *password, unsigned ignoreGlobal, unsigned way)
{
    Process *p;
    return import_process(h, path, password, way, &p);
}

API int IMVS_SyncImportProcess(void *h, const char *path, const char *password, unsigned ignoreGlobal, unsigned way, ProcessInfo *info)
{
    Process *p;
    int ret = import_process(h, path, password, way, &p);
    if (p)
    {
        info->nProcessID = p->id;
        copy_str(info->strProcessName, p->name, sizeof info->strProcessName);
    }
    return ret;
}

/* IMVS_SYNC_IMPORT_PROCESS_INFO has the layout of IMVS_PROCESS_INFO. */
API int IMVS_PF_ImportProcess(void *h, const char *path, const char *password, int ignoreGlobal, unsigned way, ProcessInfo *info)
{
    return IMVS_SyncImportProcess(h, path, password, ignoreGlobal, way, info);
}

/* nGroupLevel 3: nGroupId is a group module; the level 2 of older versions is no longer supported. */
API int IMVS_ExportGroupModule(void *h, unsigned groupId, unsigned level, const char *path, const char *password)
{
    if (!find_handle(h))
        return IMVS_EC_HANDLE;
    if (level != 3)
        return IMVS_EC_NOT_SUPPORT;
    lock();
    Module *m = find_module(groupId);
    int ret = m ? export_to(path, "group", password, NULL, m, EXPORT_GROUP_BEGIN) : IMVS_EC_NOT_FOUND;
    unlock();
    return ret;
}

API int IMVS_SyncExportGroupModule(void *h, unsigned groupId, unsigned level, const char *path, const char *password)
{
    return IMVS_ExportGroupModule(h, groupId, level, path, password);
}

API int IMVS_ImportGroupModule(void *h, unsigned procId, unsigned groupId, const char *path, const char *password, unsigned way)
{
    Module *m;
    return import_group(h, procId, groupId, path, password, way, &m);
}

API int IMVS_SyncImportGroupModule(void *h, unsigned procId, unsigned groupId, const char *path, const char *password, unsigned way, ModuleInfo *info)
{
    Module *m;
    int ret = import_group(h, procId, groupId, path, password, way, &m);
    if (m)
        *info = module_info(m);
    return ret;
}

API int IMVS_ImportIndependentGroup(void *h, unsigned procId, const char *path, const char *password, unsigned way, ModuleInfo *info)
{
    return IMVS_SyncImportGroupModule(h, procId, 0, path, password, way, info);
}

static int get_version(void *h, const char *kind, const char *path, const char *password, FILE_VERSION_INFO *info)
{
    int ret;
    if (!find_handle(h))
        return IMVS_EC_HANDLE;
    FILE *f = open_import(path, kind, password, info->strCurrentVesionInfo, &ret);
    if (f)
        fclose(f);
    return ret;
}

API int IMVS_GetPrcVersion(void *h, const char *path, const char *password, FILE_VERSION_INFO *info)
{
    return get_version(h, "process", path, password, info);
}

API int IMVS_GetGroVersion(void *h, const char *path, const char *password, FILE_VERSION_INFO *info)
{
    return get_version(h, "group", path, password, info);
}
