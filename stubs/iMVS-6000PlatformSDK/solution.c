/*
 * Part of the stand-in for the platform's server SDK library: the solution (load, save, close, check, password,
 * version, path, modified flag), the processes, their module lists and run settings, and the runs: once, continuous
 * (one thread per process, repeating at its interval until stopped) and a module's self run. A shielded process
 * does not run: the solution's runs leave it out and a run of it alone is refused.
 * A solution file starts with "solution <version> <password>", then the solution values, the global modules (in no
 * process: their lines come before the first process line) and the processes in the plain text format of platform.c.
 * The client's notice that it has loaded a solution is only taken.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "platform.h"

#define CHECK_HANDLE(h) if (!find_handle(h)) return IMVS_EC_HANDLE
#define MAX_PROCESS 1024
#define MAX_INTERVAL 3600000

/* Info types of the callback (ImvsSdkDefine). */
enum
{
    REGISTER_PROCESS = 1, REGISTER_MODULE = 4, START_RUN = 12, STOP_RUN = 13, PROCESS_STOP = 14,
    PROCESS_START_CONTINUOUSLY = 15, STOP_CONTINUOUSLY = 16, SAVE_BEGIN = 19, SAVE_END = 20,
    SAVE_PROGRESS = 21, LOAD_BEGIN = 22, LOAD_END = 23, LOAD_PROGRESS = 24, WORK_STATUS = 28, MODULE_STATUS = 64,
    PROCEDURE_UNREGISTER = 65, CLOSE_SOLUTION = 66, SOLUTION_RUN_END = 70
};

typedef struct { int nNum; ProcessInfo astProcessInfo[MAX_PROCESS]; } ProcessInfoList;
typedef struct { unsigned nProcessID, nWorkStatus, nIsExecuteNormal; char strReCommand[STR_LEN]; } WorkStatus;

API int IMVS_StopExecute(void *handle, unsigned waitTime);
API int IMVS_StopExecute_V30(void *handle, unsigned id, unsigned waitTime);

/* Opens a solution file; valid tells whether it starts with the solution line, whose version and password
   are returned. NULL when it can't be opened. */
static FILE *open_solution(const char *path, int *valid, char *version, char *password)
{
    char line[1024];
    int n = 0;
    FILE *f = fopen(path ? path : "", "r");
    *valid = 0;
    version[0] = password[0] = 0;
    if (f && fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "solution %255s %n", version, &n) == 1 && n > 0)
        {
            *valid = 1;
            copy_str(password, line + n, STR_LEN);
        }
    }
    return f;
}

/* A solution without password opens with any. */
static int password_ok(const char *password, const char *given)
{
    return !*password || strcmp(password, given ? given : "") == 0;
}

static ProcessInfo process_info(Process *p)
{
    ProcessInfo i = { p->id };
    copy_str(i.strProcessName, p->name, STR_LEN);
    return i;
}

/* mode 0: all modules; 1: those of process id; 2: the first layer of process id; 3: the members of group id. */
static int picks(Module *m, unsigned mode, unsigned id)
{
    return mode == 0 || (mode == 1 && m->procId == id) || (mode == 2 && m->procId == id && !m->groupId) || (mode == 3 && m->groupId == id);
}

/* The SDK gives its SDK-mode flag as checkSolution: with it, a file without the solution line is refused; without
   it, such a file is read as solution values and processes. */
API int IMVS_LoadSolution(void *handle, const char *path, const char *password, int checkSolution, int reportSilenceRun)
{
    char version[STR_LEN], filePassword[STR_LEN];
    unsigned progress = 100, status = IMVS_EC_OK;
    int valid;
    CHECK_HANDLE(handle);
    FILE *f = open_solution(path, &valid, version, filePassword);
    if (!f)
        return IMVS_EC_FILE;
    if ((checkSolution && !valid) || !password_ok(filePassword, password))
    {
        fclose(f);
        return valid ? IMVS_EC_PASSWORD : IMVS_EC_FILE;
    }
    if (!valid)
        rewind(f);
    IMVS_StopExecute(handle, 0);
    lock();
    emit(LOAD_BEGIN, &status);
    clear_platform();
    read_objects(f, 1, 0, NULL, NULL);
    fclose(f);
    copy_str(g.solutionPath, path, sizeof g.solutionPath);
    copy_str(g.password, filePassword, STR_LEN);
    g.solutionOpen = 1;
    g.modified = 0;
    for (Process *p = g.processes; p; p = p->next)
    {
        ProcessInfo i = process_info(p);
        emit(REGISTER_PROCESS, &i);
    }
    for (Module *m = g.modules; m; m = m->next)
    {
        ModuleInfo i = module_info(m);
        emit(REGISTER_MODULE, &i);
    }
    emit(LOAD_PROGRESS, &progress);
    emit(LOAD_END, &status);
    emit_solution_info();
    unlock();
    return IMVS_EC_OK;
}

/* The client's own load has ended: nothing waits for it here. */
API int IMVS_NotifyLoadSolutionEnd(void *handle, unsigned clientType, int errorCode)
{
    CHECK_HANDLE(handle);
    return IMVS_EC_OK;
}

API int IMVS_SaveSolution(void *handle, const char *path, const char *password, void *data, unsigned dataLen)
{
    unsigned progress = 100, status = IMVS_EC_OK;
    CHECK_HANDLE(handle);
    FILE *f = fopen(path ? path : "", "w");
    if (!f)
        return IMVS_EC_FILE;
    lock();
    emit(SAVE_BEGIN, &status);
    fprintf(f, "solution %s %s\n", PLATFORM_VERSION, password ? password : "");
    write_values(f, "U", g.uiParams);
    write_values(f, "G", g.settings);
    for (Module *m = g.modules; m; m = m->next)
        if (m->procId == 0 && m->groupId == 0)
            write_module(f, m);
    for (Process *p = g.processes; p; p = p->next)
        write_process(f, p);
    fclose(f);
    copy_str(g.solutionPath, path, sizeof g.solutionPath);
    copy_str(g.password, password, STR_LEN);
    g.solutionOpen = 1;
    g.modified = 0;
    emit(SAVE_PROGRESS, &progress);
    emit(SAVE_END, &status);
    emit_solution_info();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_CloseSolution(void *handle)
{
    unsigned status = IMVS_EC_OK;
    CHECK_HANDLE(handle);
    IMVS_StopExecute(handle, 0);
    lock();
    clear_platform();
    g.solutionOpen = g.modified = 0;
    g.solutionPath[0] = g.password[0] = 0;
    emit(CLOSE_SOLUTION, &status);
    unlock();
    return IMVS_EC_OK;
}

/* hasPassword: 0 has one, 1 has none, 2 the file can't be opened. */
API int IMVS_CheckSolution(const char *path, unsigned *hasPassword, unsigned *validFormat)
{
    char version[STR_LEN], password[STR_LEN];
    int valid;
    FILE *f = open_solution(path, &valid, version, password);
    *hasPassword = !f ? 2 : *password ? 0 : 1;
    *validFormat = valid;
    if (!f)
        return IMVS_EC_FILE;
    fclose(f);
    return IMVS_EC_OK;
}

/* isCorrect: 0 wrong, 1 right, 2 the file can't be opened. */
API int IMVS_CheckPassword(const char *path, const char *password, int *isCorrect)
{
    char version[STR_LEN], filePassword[STR_LEN];
    int valid;
    FILE *f = open_solution(path, &valid, version, filePassword);
    *isCorrect = !f ? 2 : password_ok(filePassword, password);
    if (!f)
        return IMVS_EC_FILE;
    fclose(f);
    return IMVS_EC_OK;
}

API int IMVS_GetSolutionVersion(void *handle, const char *path, const char *password, char *versionInfo)
{
    char version[STR_LEN], filePassword[STR_LEN];
    int valid;
    CHECK_HANDLE(handle);
    FILE *f = open_solution(path, &valid, version, filePassword);
    if (!f || !valid)
    {
        if (f)
            fclose(f);
        return IMVS_EC_FILE;
    }
    fclose(f);
    if (!password_ok(filePassword, password))
        return IMVS_EC_PASSWORD;
    copy_str(versionInfo, version, STR_LEN);
    return IMVS_EC_OK;
}

API int IMVS_GetSolutionPath(void *handle, unsigned pathSize, char *path, unsigned *realPathSize,
                             unsigned passwordSize, char *password, unsigned *realPasswordSize)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(handle);
    lock();
    if (!g.solutionPath[0])
        ret = IMVS_EC_NO_SOLUTION;
    else if (strlen(g.solutionPath) >= pathSize || strlen(g.password) >= passwordSize)
        ret = IMVS_EC_BUFFER_SMALL;
    else
    {
        copy_str(path, g.solutionPath, pathSize);
        copy_str(password, g.password, passwordSize);
        *realPathSize = strlen(path);
        *realPasswordSize = strlen(password);
    }
    unlock();
    return ret;
}

API int IMVS_GetSolModifyInfo(void *handle, unsigned *modified)
{
    CHECK_HANDLE(handle);
    *modified = g.modified;
    return IMVS_EC_OK;
}

API int IMVS_SetSolModifyFlag(void *handle, unsigned modified)
{
    CHECK_HANDLE(handle);
    g.modified = modified != 0;
    return IMVS_EC_OK;
}

API int IMVS_AddOneProcess(void *handle, const char *name, ProcessInfo *info)
{
    int ret = IMVS_EC_OUT_RANGE;
    CHECK_HANDLE(handle);
    lock();
    if (g.nextProcId <= 10999)
    {
        *info = process_info(add_process(0, name));
        set_modified();
        emit(REGISTER_PROCESS, info);
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

API int IMVS_DeleteOneProcess(void *handle, unsigned id)
{
    int ret = IMVS_StopExecute_V30(handle, id, 0);
    if (ret == IMVS_EC_OK)
    {
        lock();
        delete_process(id);
        set_modified();
        emit(PROCEDURE_UNREGISTER, &id);
        unlock();
    }
    return ret;
}

API int IMVS_SetProcName(void *handle, unsigned id, const char *name)
{
    int ret = IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p)
    {
        copy_str(p->name, name, STR_LEN);
        set_modified();
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

/* executable: only the processes that are not shielded. */
static int list_processes(void *handle, ProcessInfoList *list, int executable)
{
    CHECK_HANDLE(handle);
    lock();
    memset(list, 0, sizeof *list);
    for (Process *p = g.processes; p && list->nNum < MAX_PROCESS; p = p->next)
        if (!executable || !p->shielded)
            list->astProcessInfo[list->nNum++] = process_info(p);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetAllProcessList(void *handle, ProcessInfoList *list) { return list_processes(handle, list, 0); }
API int IMVS_GetAllExecutableProcedure(void *handle, ProcessInfoList *list) { return list_processes(handle, list, 1); }

API int IMVS_GetAllModuleList(void *handle, ModuleInfoList **list)
{
    CHECK_HANDLE(handle);
    lock();
    *list = list_modules(picks, 0, 0);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetModuleListInProcess(void *handle, unsigned id, ModuleInfoList **list)
{
    int ret = IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    if (find_process(id))
    {
        *list = list_modules(picks, 1, id);
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

/* The modules right inside a process or a group module, whatever the object type given. */
API int IMVS_GetFirstLayerModuleTree(void *handle, unsigned id, unsigned objectType, ModuleInfoList **tree)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(handle);
    lock();
    if (find_process(id))
        *tree = list_modules(picks, 2, id);
    else if (find_module(id))
        *tree = list_modules(picks, 3, id);
    else
        ret = IMVS_EC_NOT_FOUND;
    unlock();
    return ret;
}

/* One run of a process: start run, the results of its enabled modules, its work status, stop run; self for a
   self run. A handler may close the process or a module: both are found again after each callback. */
static void run_process(Process *p, unsigned workStatus, const char *command, int self)
{
    unsigned run = p->id;
    WorkStatus ws = { p->id, workStatus, 1 };
    copy_str(ws.strReCommand, command, STR_LEN);
    emit(START_RUN, &run);
    if ((p = find_process(run)))
        p->runCount++;
    for (Module *m = g.modules; m && p; m = m->next)
        if (m->procId == run && m->enabled)
        {
            unsigned id = m->id;
            m->runCount++;
            report_module_result(p, m, self);
            p = find_process(run);
            if (!(m = find_module(id)))
                break;
        }
    emit(WORK_STATUS, &ws);
    emit(STOP_RUN, &run);
}

/* The process when the calling thread still runs it continuously (under the lock). */
static Process *own_process(unsigned id)
{
    Process *p = find_process(id);
    return p && p->running && pthread_equal(p->thread, pthread_self()) ? p : NULL;
}

static void *run_loop(void *arg)
{
    unsigned id = (unsigned)(uintptr_t)arg;
    for (;;)
    {
        unsigned interval = 0;
        lock();
        Process *p = own_process(id);
        if (p)
        {
            run_process(p, 1, NULL, 0);
            p = own_process(id);
            interval = p && p->interval ? p->interval : 1;
        }
        unlock();
        for (unsigned t = 0; p && t < interval; t += 5)
        {
            usleep(1000 * (interval - t < 5 ? interval - t : 5));
            lock();
            p = own_process(id);
            unlock();
        }
        if (!p)
            return NULL;
    }
}

static int start_process(Process *p)
{
    if (p->shielded)
        return IMVS_EC_NOT_SUPPORT;
    if (p->running)
        return IMVS_EC_STARTED;
    p->running = 1;
    if (pthread_create(&p->thread, NULL, run_loop, (void *)(uintptr_t)p->id) == 0)
    {
        emit(PROCESS_START_CONTINUOUSLY, &p->id);
        emit_continuous_states();
        return IMVS_EC_OK;
    }
    p->running = 0;
    p->thread = 0;
    return IMVS_EC_UNKNOWN;
}

API int IMVS_ExecuteOnce_V30(void *handle, unsigned id, const char *command, int isP2P)
{
    int ret = IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p && p->shielded)
        ret = IMVS_EC_NOT_SUPPORT;
    else if (p)
    {
        run_process(p, 0, command, 0);
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

/* Like IMVS_ExecuteOnce_V30; a run here never times out. */
API int IMVS_PF_ExecuteOnceEX_V30(void *handle, unsigned id, const char *command, unsigned *timeouts)
{
    int ret = IMVS_ExecuteOnce_V30(handle, id, command, 0);
    if (ret == IMVS_EC_OK)
        *timeouts = 0;
    return ret;
}

API int IMVS_ContinousRunStart_V30(void *handle, unsigned id)
{
    int ret = IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p)
        ret = start_process(p);
    unlock();
    return ret;
}

/* The run thread ends by itself: it runs under the lock and checks its flag first. It is not joined, since the
   stop may come from a callback that holds the lock the thread waits for. */
API int IMVS_StopExecute_V30(void *handle, unsigned id, unsigned waitTime)
{
    pthread_t t = 0;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p && p->running)
    {
        t = p->thread;
        p->running = 0;
        p->thread = 0;
    }
    unlock();
    if (t)
    {
        pthread_detach(t);
        emit(PROCESS_STOP, &id);
        emit(STOP_CONTINUOUSLY, &id);
        emit_continuous_states();
    }
    return p ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* 0 leaves the interval as it is. */
API int IMVS_SetContinousRunInterval_V30(void *handle, unsigned id, unsigned ms)
{
    int ret = ms > MAX_INTERVAL ? IMVS_EC_OUT_RANGE : IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p && ret != IMVS_EC_OUT_RANGE)
    {
        if (ms)
            p->interval = ms;
        set_modified();
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

API int IMVS_GetProcContinousRunInterval(void *handle, unsigned id, unsigned *ms)
{
    int ret = IMVS_EC_NOT_FOUND;
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p)
    {
        *ms = p->interval;
        ret = IMVS_EC_OK;
    }
    unlock();
    return ret;
}

/* Sets (set) or reads one of process id's run settings: its wait time (wait) or its action after an NG module. */
static int process_setting(void *handle, unsigned id, int wait, unsigned *value, int set)
{
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p)
    {
        unsigned *field = wait ? &p->waitTime : &p->stopNGAction;
        if (set)
            *field = *value;
        else
            *value = *field;
    }
    unlock();
    return p ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

API int IMVS_SetProcRunParam(void *handle, unsigned id, unsigned action) { return process_setting(handle, id, 0, &action, 1); }
API int IMVS_GetProcRunParam(void *handle, unsigned id, unsigned *action) { return process_setting(handle, id, 0, action, 0); }
API int IMVS_SetProcedureWaitTime(void *handle, unsigned id, unsigned us) { return process_setting(handle, id, 1, &us, 1); }
API int IMVS_GetProcedureWaitTime(void *handle, unsigned id, unsigned *us) { return process_setting(handle, id, 1, us, 0); }

/* IMVS_PROCEDURE_IO_INFO_LIST is empty in the SDK: there is nothing to record. */
API int IMVS_SetProcedureIO(void *handle, void *list)
{
    CHECK_HANDLE(handle);
    return IMVS_EC_OK;
}

/* Id 0: every process. A process shielded while it runs continuously stops. */
API int IMVS_ShieldProcess(void *handle, unsigned id, unsigned flag)
{
    int ret = id ? IMVS_EC_NOT_FOUND : IMVS_EC_OK;
    CHECK_HANDLE(handle);
    lock();
    for (Process *p = g.processes; p; p = p->next)
        if (!id || p->id == id)
        {
            p->shielded = flag != 0;
            ret = IMVS_EC_OK;
        }
    unlock();
    if (ret == IMVS_EC_OK && flag)
        id ? IMVS_StopExecute_V30(handle, id, 0) : IMVS_StopExecute(handle, 0);
    return ret;
}

API int IMVS_GetProcedureShieldGlobalCtrl(void *handle, unsigned id, unsigned *flag)
{
    CHECK_HANDLE(handle);
    lock();
    Process *p = find_process(id);
    if (p)
        *flag = p->shielded;
    unlock();
    return p ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* 1 when there are processes and all of them are shielded. */
API int IMVS_GetAllProcedureShieldState(void *handle, unsigned *flag)
{
    CHECK_HANDLE(handle);
    lock();
    *flag = g.processes != NULL;
    for (Process *p = g.processes; p; p = p->next)
        if (!p->shielded)
            *flag = 0;
    unlock();
    return IMVS_EC_OK;
}

/* The whole solution: each process once, then the solution's run end. */
API int IMVS_ExecuteOnce(void *handle, void *data)
{
    CHECK_HANDLE(handle);
    lock();
    for (Process *p = g.processes; p; p = p->next)
    {
        unsigned id = p->id;
        if (!p->shielded)
            run_process(p, 0, NULL, 0);
        if (!(p = find_process(id)))
            break;
    }
    emit(SOLUTION_RUN_END, NULL);
    unlock();
    return IMVS_EC_OK;
}

/* IMVS_CAMERA_PIC_INFO_LIST's leading members; the pictures that follow (IMVS_CAMERA_PIC_INFO) are empty in the
   SDK. nIsAllModuRun 0 runs the whole solution as IMVS_ExecuteOnce does; otherwise only the modules matching the
   pictures would run, and empty pictures match none. */
typedef struct { int nNum, nIsAllModuRun; } CameraPicList;

API int IMVS_MakeModulesPreparedBySelfRun(void *handle, CameraPicList *list)
{
    CHECK_HANDLE(handle);
    return list->nIsAllModuRun ? IMVS_EC_OK : IMVS_ExecuteOnce(handle, NULL);
}

API int IMVS_ContinousRunStart(void *handle)
{
    CHECK_HANDLE(handle);
    lock();
    for (Process *p = g.processes; p; p = p->next)
        if (!p->running)
            start_process(p);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_StopExecute(void *handle, unsigned waitTime)
{
    unsigned ids[MAX_PROCESS];
    int n = 0;
    CHECK_HANDLE(handle);
    lock();
    for (Process *p = g.processes; p && n < MAX_PROCESS; p = p->next)
        if (p->running)
            ids[n++] = p->id;
    unlock();
    while (n > 0)
        IMVS_StopExecute_V30(handle, ids[--n], waitTime);
    return IMVS_EC_OK;
}

API int IMVS_SetContinousRunInterval(void *handle, unsigned ms)
{
    CHECK_HANDLE(handle);
    if (ms > MAX_INTERVAL)
        return IMVS_EC_OUT_RANGE;
    lock();
    for (Process *p = g.processes; p && ms; p = p->next)
        p->interval = ms;
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

/* A module's self run reports its results (bIsSelfExecute set) and then its status with bIsSelfRun set; a process
   id runs the process once, its results likewise self-executed. A disabled module doesn't run (the SDK then reads
   its state). */
API int IMVS_SelfExecuteOneModule(void *handle, unsigned id)
{
    ModuleStatus st = { id, 1 };
    ModuleStatusList list = { 1, &st };
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(handle);
    lock();
    Module *m = find_module(id);
    Process *p = find_process(m ? m->procId : id);
    int runs = !m || m->enabled;
    if (m && m->enabled)
    {
        m->runCount++;
        report_module_result(p, m, 1);
    }
    else if (!m && p)
        run_process(p, 0, NULL, 1);
    else if (!m)
        ret = IMVS_EC_NOT_FOUND;
    if (ret == IMVS_EC_OK && runs)
        emit(MODULE_STATUS, &list);
    unlock();
    return ret;
}

/* The self run returns when it is done. */
API int IMVS_SyncSelfExecuteOneModule(void *handle, unsigned id)
{
    return IMVS_SelfExecuteOneModule(handle, id);
}
