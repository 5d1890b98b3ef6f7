/*
 * Part of the stand-in for the platform's server SDK library: module results reported after a run, and the
 * history of recent results. A module's result holds one entry per input and parameter it has, typed as it
 * was given; images and chunks come as real data. Which results reach the callback follows the report mode
 * (all by default, none, or chosen modules), each module's callback switch and the shield of all module results.
 * Also the queries of module states answered from the platform's state, and the notifications of run and
 * solution states. A module's newest result can be reported again, and the newest results of modules exported
 * as text.
 */
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include "platform.h"

#define CHECK_HANDLE(h) if (!find_handle(h)) return IMVS_EC_HANDLE
enum { PROC_CONTIEXECUTE_INFO_LIST_EX = 17, RESULT_INFO_LIST_EX = 29, SOLUTION_INFO = 35, CLEAR_HISTORY_RESULT = 71 };
enum { REPORT_NONE = 0x8002, REPORT_ALL = 0x8003, REPORT_SINGLE = 0x8004 };

/* IMVS_MODULE_RESULT_INFO_EX */
typedef struct
{
    char strParamName[STR_LEN];
    unsigned nParamType;
    int nValueNum;
    unsigned nValueStatus;
    void *pIntValue, *pFloatValue, *pDoubleValue, *pStringValue, *pImageValue, *pChunkValue, *pByteValue;
} ResultInfo;

/* IMVS_MODULE_RESULT_RESERVED_INFO */
typedef struct { long long nRstTime; int nMilliSec; } ReservedInfo;

/* IMVS_MODULE_RESULT_INFO_LIST_EX */
typedef struct
{
    unsigned nModuleID, nProcessID, nCycleID, nStatus, nErrorCode;
    char strPubAddress[STR_LEN];
    float fModuleTime, fAlgorithmTime;
    unsigned bInCycle, bIsSelfExecute, nExecuteCount;
    int nResultNum;
    ResultInfo *pInfo;
    ReservedInfo *pstResultReservedInfo;
} ResultList;

/* IMVS_MODULE_CHUNK_VALUE_EX (nUseRealData 1: the data is at pData) and IMVS_MODULE_BYTEDATA_VALUE_EX */
typedef struct { unsigned nUseRealData; char strValue[STR_LEN]; void *pData; unsigned nLen; } ChunkValue;
typedef struct { unsigned nLen; void *pData; } ByteValue;

/* IMVS_QUERY_MODULE_RES_INFO_LIST, IMVS_REPORT_MODULE_RES_INFO_LIST_EX,
   IMVS_MODULE_STATE_LIST_EX, IMVS_EXPORT_MODULE_DATA_INFO_EX */
typedef struct { int nNum, nTotalNum; ResultList *pPbResultList; } QueryList;
typedef struct { int nNum; int *pnReportModuIds; } ReportList;
typedef struct { int nNum; unsigned *pstModuState; } StateList;
typedef struct { unsigned nDataLen; void *pData; } ExportData;
/* IMVS_PROC_CONTIEXECUTE_INFO (nExecuteStatus 1: runs continuously), its list, and IMVS_SOLUTION_INFO */
typedef struct { unsigned nProcessID, nExecuteStatus; } ContiExecute;
typedef struct { int nNum; ContiExecute *pstProcExecuteInfo; } ContiExecuteList;
typedef struct { char strSolutionPath[STR_LEN], strSolutionPassword[STR_LEN]; } SolutionInfo;

/* One run's result of a module. */
typedef struct Record
{
    unsigned procId, cycle, count, inCycle, self;
    float time;
    long long sec;
    int ms;
    Value *values;
    struct Record *next;
} Record;

struct Results
{
    Record *history;        /* newest first */
    int stopped;            /* its callback is switched off */
    int report;             /* -1 as the report mode says, 0 never, 1 always */
};

static int reportAll = 1, shielded;

static struct Results *results_of(Module *m)
{
    if (!m->results)
    {
        m->results = calloc(1, sizeof(struct Results));
        m->results->report = -1;
    }
    return m->results;
}

static void free_records(Record *r)
{
    while (r)
    {
        Record *next = r->next;
        value_free_all(&r->values);
        free(r);
        r = next;
    }
}

void free_results(Module *m)
{
    if (m->results)
        free_records(m->results->history);
    free(m->results);
    m->results = NULL;
}

void copy_values(Value ***end, Value *v)
{
    for (; v; v = v->next)
    {
        Value *c = malloc(sizeof *c);
        *c = *v;
        c->data = malloc(v->len > 0 ? v->len : 1);
        memcpy(c->data, v->data, v->len);
        c->next = NULL;
        **end = c;
        *end = &c->next;
    }
}

/* Hands out n bytes of body at *off (8-aligned); NULL while body is NULL (counting only). */
static void *take(char *body, size_t *off, size_t n)
{
    void *p = body ? body + *off : NULL;
    *off += (n + 7) & ~(size_t)7;
    return p;
}

/* Writes record r of module id as *l, its entries and their data into body (zero-filled); returns the bytes
   of body it takes (body NULL: counts them only). */
static size_t layout(unsigned id, Record *r, ResultList *l, char *body)
{
    size_t off = 0;
    int n = 0, i = 0;
    for (Value *v = r->values; v; v = v->next)
        n++;
    ResultInfo *info = take(body, &off, n * sizeof(ResultInfo));
    ReservedInfo *reserved = take(body, &off, sizeof(ReservedInfo));
    if (body)
    {
        *l = (ResultList){ id, r->procId, r->cycle, 1, 0, "", r->time, r->time, r->inCycle, r->self, r->count, n, info, reserved };
        *reserved = (ReservedInfo){ r->sec, r->ms };
    }
    for (Value *v = r->values; v; v = v->next, i++)
    {
        ResultInfo *e = body ? &info[i] : NULL;
        int whole = v->type == V_IMAGE || v->type == V_CHUNK || v->type == V_BYTES;
        if (v->type == V_STRING)
        {
            char (*s)[STR_LEN] = take(body, &off, (size_t)v->num * STR_LEN);
            const char *src = (const char *)v->data, *end = src + v->len;
            for (int k = 0; body && k < v->num; k++)
            {
                int len = src < end ? (int)strnlen(src, end - src) : 0;
                snprintf(s[k], STR_LEN, "%.*s", len, src);
                src += len + 1;
            }
            if (body)
                e->pStringValue = s;
        }
        else if (whole)
        {
            ChunkValue *c = v->type == V_BYTES ? NULL : take(body, &off, sizeof(ChunkValue));
            ByteValue *b = v->type == V_BYTES ? take(body, &off, sizeof(ByteValue)) : NULL;
            unsigned char *d = take(body, &off, v->len);
            if (body)
            {
                memcpy(d, v->data, v->len);
                if (b)
                {
                    *b = (ByteValue){ v->len, d };
                    e->pByteValue = b;
                }
                else
                {
                    *c = (ChunkValue){ 1, "", d, v->len };
                    *(v->type == V_IMAGE ? &e->pImageValue : &e->pChunkValue) = c;
                }
            }
        }
        else
        {
            unsigned char *d = take(body, &off, v->len);
            if (body)
            {
                memcpy(d, v->data, v->len);
                *(v->type == V_INT ? &e->pIntValue : v->type == V_FLOAT ? &e->pFloatValue : &e->pDoubleValue) = d;
            }
        }
        if (body)
        {
            copy_str(e->strParamName, v->name, STR_LEN);
            e->nParamType = v->type;
            e->nValueNum = whole ? 1 : v->num;
            e->nValueStatus = e->nValueNum > 0;
        }
    }
    return off;
}

/* Reports record r of m through the callback when its report mode and callback switch let it; 0 when a handler
   closed the module. */
static int report(Module *m, Record *r)
{
    struct Results *res = results_of(m);
    if (!shielded && !res->stopped && (res->report == 1 || (res->report < 0 && reportAll)))
    {
        ResultList l;
        char *body = calloc(1, layout(m->id, r, NULL, NULL) + 1);
        layout(m->id, r, &l, body);
        emit(RESULT_INFO_LIST_EX, &l);
        free(body);
        return find_module(l.nModuleID) == m;
    }
    return 1;
}

void report_module_result(Process *p, Module *m, int self)
{
    struct timespec t0, t1, now;
    clock_gettime(CLOCK_MONOTONIC, &t0);
    struct Results *res = results_of(m);
    Record *r = calloc(1, sizeof *r);
    Value **end = &r->values;
    copy_values(&end, m->inputs);
    copy_values(&end, m->params);
    r->procId = p ? p->id : m->procId;
    r->cycle = p ? p->runCount : 0;
    r->count = m->runCount;
    r->inCycle = p && p->running;
    r->self = self != 0;
    clock_gettime(CLOCK_REALTIME, &now);
    r->sec = now.tv_sec;
    r->ms = (int)(now.tv_nsec / 1000000);
    clock_gettime(CLOCK_MONOTONIC, &t1);
    r->time = (float)((t1.tv_sec - t0.tv_sec) * 1e3 + (t1.tv_nsec - t0.tv_nsec) / 1e6);
    r->next = res->history;
    res->history = r;
    if (!report(m, r))
        return; /* a handler closed the module */
    unsigned max = setting_get("HistoryNormalMax", HISTORY_NORMAL_MAX), n = 0;
    for (Record **pr = &res->history; *pr; pr = &(*pr)->next)
        if (++n > max)
        {
            free_records(*pr);
            *pr = NULL;
            break;
        }
}

static int ctrl_callback(void *h, unsigned id, unsigned status)
{
    CHECK_HANDLE(h);
    lock();
    Module *m = find_module(id);
    if (m)
        results_of(m)->stopped = status == 0;
    unlock();
    return m ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* The module's newest result is reported again as it was; before its first run there is none. */
API int IMVS_KeepModuleLastResult(void *h, unsigned id, int unchanged)
{
    CHECK_HANDLE(h);
    lock();
    Module *m = find_module(id);
    if (m && results_of(m)->history)
        report(m, m->results->history);
    unlock();
    return m ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

API int IMVS_CtrlCallBackModuResult(void *h, unsigned id, unsigned status) { return ctrl_callback(h, id, status); }
API int IMVS_PF_CtrlCallBackModuResult(void *h, unsigned id, unsigned status) { return ctrl_callback(h, id, status); }

/* flag 1: no module's result reaches the callback until flag 0. */
API int IMVS_ShieldModuleCbResult(void *h, unsigned flag)
{
    CHECK_HANDLE(h);
    lock();
    shielded = flag != 0;
    unlock();
    return IMVS_EC_OK;
}

/* Sets the report mode; every module goes back to following it. */
static void report_mode(int all)
{
    reportAll = all;
    for (Module *m = g.modules; m; m = m->next)
        if (m->results)
            m->results->report = -1;
}

API int IMVS_SetReportModuleResult(void *h, ReportList *list)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    if (!list || (list->nNum > 0 && !list->pnReportModuIds))
        return IMVS_EC_PARAM;
    lock();
    report_mode(0);
    for (int i = 0; i < list->nNum; i++)
    {
        Module *m = find_module((unsigned)list->pnReportModuIds[i]);
        if (m)
            results_of(m)->report = 1;
        else
            ret = IMVS_EC_NOT_FOUND;
    }
    unlock();
    return ret;
}

API int IMVS_SetReportModuleResult_V2(void *h, int mode, unsigned id, int enable)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    lock();
    if (mode == REPORT_ALL || mode == REPORT_NONE)
        report_mode(mode == REPORT_ALL);
    else if (mode != REPORT_SINGLE)
        ret = IMVS_EC_PARAM;
    else if (find_module(id))
        results_of(find_module(id))->report = enable != 0;
    else
        ret = IMVS_EC_NOT_FOUND;
    unlock();
    return ret;
}

API int IMVS_SetAllReportModuleResult(void *h) { return IMVS_SetReportModuleResult_V2(h, REPORT_ALL, 0, 0); }
API int IMVS_SetNoneReportModuleResult(void *h) { return IMVS_SetReportModuleResult_V2(h, REPORT_NONE, 0, 0); }

/* Index 0 is the newest result; by run count, only the result of that run. One block, freed by
   IMVS_ReleaseDynamicMemory. */
API int IMVS_QueryModuleHistoryResult(void *h, unsigned id, int index, unsigned request, QueryList **out, int resBuffFirst,
                                      int needImage, int useResStructMap, int byRunCount, unsigned runCount)
{
    CHECK_HANDLE(h);
    if (!out || index < 0)
        return IMVS_EC_PARAM;
    lock();
    Module *m = find_module(id);
    if (!m)
    {
        unlock();
        return IMVS_EC_NOT_FOUND;
    }
    int total = 0, n = 0;
    size_t size = 0;
    for (Record *r = results_of(m)->history; r; r = r->next)
        if (!byRunCount || r->count == runCount)
        {
            if (total >= index && (unsigned)n < request)
            {
                size += layout(id, r, NULL, NULL);
                n++;
            }
            total++;
        }
    QueryList *q = calloc(1, sizeof *q + n * sizeof(ResultList) + size);
    char *body = (char *)((ResultList *)(q + 1) + n);
    *q = (QueryList){ 0, total, (ResultList *)(q + 1) };
    total = 0;
    for (Record *r = m->results->history; r && q->nNum < n; r = r->next)
        if ((!byRunCount || r->count == runCount) && total++ >= index)
            body += layout(id, r, &q->pPbResultList[q->nNum++], body);
    *out = q;
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_ClearModuleHistoryResult(void *h, unsigned id, int callback)
{
    CHECK_HANDLE(h);
    lock();
    Module *m = find_module(id);
    if (m)
    {
        free_records(results_of(m)->history);
        m->results->history = NULL;
        if (callback)
            emit(CLEAR_HISTORY_RESULT, &id);
    }
    unlock();
    return m ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* loaded: 1 for a module or process that exists; else the module's enable state (processes are enabled). */
static int module_states(void *h, IdList *ids, StateList **out, int loaded)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    if (!ids || !out || (ids->nNum > 0 && !ids->pnModuleId))
        return IMVS_EC_PARAM;
    lock();
    StateList *l = malloc(sizeof *l + ids->nNum * sizeof(unsigned));
    *l = (StateList){ ids->nNum, (unsigned *)(l + 1) };
    for (int i = 0; i < ids->nNum; i++)
    {
        Module *m = find_module(ids->pnModuleId[i]);
        int exists = m || find_process(ids->pnModuleId[i]);
        l->pstModuState[i] = loaded ? exists : m ? m->enabled != 0 : exists;
        if (!loaded && !exists)
            ret = IMVS_EC_NOT_FOUND;
    }
    unlock();
    if (ret == IMVS_EC_OK)
        *out = l;
    else
        free(l);
    return ret;
}

API int IMVS_GetMultiObjectLoadState(void *h, IdList *ids, StateList **out) { return module_states(h, ids, out, 1); }
API int IMVS_GetMultiModuEnableState(void *h, IdList *ids, StateList **out) { return module_states(h, ids, out, 0); }

/* Modules of the stand-in never fail a run: the list of run errors is empty. */
API int IMVS_GetModuErrorInfoList(void *h, unsigned id, int *list)
{
    CHECK_HANDLE(h);
    if (!list)
        return IMVS_EC_PARAM;
    lock();
    int found = find_module(id) || find_process(id);
    unlock();
    *list = 0;
    return found ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* A module runs while its process runs continuously. */
API int IMVS_QueryModuleRunningState(void *h, IdList *ids, ModuleStatusList **out)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    if (!ids || !out || (ids->nNum > 0 && !ids->pnModuleId))
        return IMVS_EC_PARAM;
    lock();
    ModuleStatusList *l = malloc(sizeof *l + ids->nNum * sizeof(ModuleStatus));
    *l = (ModuleStatusList){ ids->nNum, (ModuleStatus *)(l + 1) };
    for (int i = 0; i < ids->nNum; i++)
    {
        Module *m = find_module(ids->pnModuleId[i]);
        Process *p = m ? find_process(m->procId) : NULL;
        l->pstModuleStatuInfo[i] = (ModuleStatus){ ids->pnModuleId[i], p && p->running };
        if (!m)
            ret = IMVS_EC_NOT_FOUND;
    }
    unlock();
    if (ret == IMVS_EC_OK)
        *out = l;
    else
        free(l);
    return ret;
}

/* The newest result of each listed module that has one, as a line "result <id>" and its values in the plain text
   format of platform.c, in a malloc'ed text; an unknown id fails. */
static int export_results(void *h, IdList *ids, char **text, size_t *len)
{
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    lock();
    FILE *f = open_memstream(text, len);
    for (int i = 0; i < ids->nNum; i++)
    {
        Module *m = find_module(ids->pnModuleId[i]);
        if (!m)
            ret = IMVS_EC_NOT_FOUND;
        else if (results_of(m)->history)
        {
            fprintf(f, "result %u\n", m->id);
            write_values(f, "R", m->results->history->values);
        }
    }
    fclose(f);
    unlock();
    return ret;
}

/* The export text of the listed modules in one block that IMVS_ReleaseDynamicMemory frees. */
static int export_data(void *h, IdList *ids, ExportData **out)
{
    char *text = NULL;
    size_t len = 0;
    if (!out)
        return IMVS_EC_PARAM;
    int ret = export_results(h, ids, &text, &len);
    if (ret == IMVS_EC_OK)
    {
        ExportData *d = malloc(sizeof *d + len);
        *d = (ExportData){ (unsigned)len, len ? d + 1 : NULL };
        memcpy(d + 1, text, len);
        *out = d;
    }
    free(text);
    return ret;
}

/* Empty before the module's first run. */
API int IMVS_GetModuleExportData(void *h, unsigned id, const char *displayName, unsigned waitTime, ExportData **out)
{
    IdList ids = { 1, &id };
    return export_data(h, &ids, out);
}

API int IMVS_ExportMultiModuleData(void *h, IdList *ids, unsigned waitTime, ExportData **out)
{
    return export_data(h, ids, out);
}

/* The same text into the caller's buffer; *len tells its length, also when the buffer is too small. */
API int IMVS_GetDataForExportOperator(void *h, IdList *ids, void *buf, unsigned size, unsigned *len)
{
    char *text = NULL;
    size_t n = 0;
    int ret = export_results(h, ids, &text, &n);
    if (ret == IMVS_EC_OK)
    {
        *len = (unsigned)n;
        if (n > size)
            ret = IMVS_EC_BUFFER_SMALL;
        else
            memcpy(buf, text, n);
    }
    free(text);
    return ret;
}

void emit_continuous_states(void)
{
    int n = 0;
    lock();
    for (Process *p = g.processes; p; p = p->next)
        n++;
    ContiExecuteList l = { 0, malloc((n + 1) * sizeof(ContiExecute)) };
    for (Process *p = g.processes; p; p = p->next)
        l.pstProcExecuteInfo[l.nNum++] = (ContiExecute){ p->id, p->running != 0 };
    emit(PROC_CONTIEXECUTE_INFO_LIST_EX, &l);
    unlock();
    free(l.pstProcExecuteInfo);
}

void emit_solution_info(void)
{
    SolutionInfo i;
    lock();
    copy_str(i.strSolutionPath, g.solutionPath, STR_LEN);
    copy_str(i.strSolutionPassword, g.password, STR_LEN);
    emit(SOLUTION_INFO, &i);
    unlock();
}
