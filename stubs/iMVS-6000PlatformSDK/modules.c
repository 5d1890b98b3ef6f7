/*
 * Part of the stand-in for the platform's server SDK library: modules (add, close, enable, display name,
 * groups, connections, subscriptions, IO info, dynamic parameters and their relations, container relations,
 * parameter bindings), their parameters, inputs and binary data, and the UI parameters of the solution (object
 * id 0), processes and modules. A module's links are named Values: "C:<next id>" connection, "S:<input>" subscription,
 * "D:<name>" dynamic parameter, "DR:", "DB:", "DU:<name>|<optional>" dynamic run, binary and UI values,
 * "RL:<source name>|<destination id>|<destination name>" relation, "IO:in"/"IO:out" IO info, "B:<param>"
 * binding. A link's width holds the id of the module at its other end, so that closing that module drops it.
 * Also the connections and subscriptions of a first layer, parameter copies and defaults, and the calls whose
 * structs carry nothing the stand-in reads.
 * Links are written and read with their module (platform.c); map_links gives them the ids of an import.
 * Processes have inputs too: those the SDK names %name%.
 */
#include <stdlib.h>
#include <string.h>
#include "platform.h"

#define CHECK_HANDLE(h) if (!find_handle(h)) return IMVS_EC_HANDLE
/* Locks and finds module id as m; an unknown id fails. */
#define MODULE(h, id) CHECK_HANDLE(h); lock(); Module *m = find_module(id); if (!m) { unlock(); return IMVS_EC_NOT_FOUND; }
/* Locks and finds the UI parameter list of object id as ui; an unknown id fails. */
#define UI_LIST(h, id) CHECK_HANDLE(h); lock(); Value **ui = ui_list(id); if (!ui) { unlock(); return IMVS_EC_NOT_FOUND; }
/* Locks and finds the inputs of module or process id as inputs; an unknown id fails. */
#define INPUTS(h, id) CHECK_HANDLE(h); lock(); Value **inputs = input_list(id); if (!inputs) { unlock(); return IMVS_EC_NOT_FOUND; }
#define KEY_LEN (3 * STR_LEN)
enum { REGISTER_MODULE = 4, UPDATE_MODULE = 7, UNREGISTER_MODULE = 8 };
enum { IO_MAX = 64, PARAM_MAX = 128, RELATION_MAX = 64, BIND_MAX = 128, GROUP_MAX = 4112 };

/* IMVS_SYNC_ADD_ONE_MODULE_INFO, IMVS_MODULE_ID_LIST_EX, a {count, pointer} list (IMVS_*_LIST_EX),
   IMVS_MODULE_CONNECT_INFO, IMVS_SUBSCRIBE_INFO, IMVS_GROUP_MODULE_INFO */
typedef struct { unsigned nProcessID; char strModuleName[STR_LEN], strDisplayName[STR_LEN]; } AddModule;
typedef struct { int nNum; void *p; } PtrList;
typedef struct { unsigned nPreModuleID, nNextModuleID; } Connect;
typedef struct
{
    unsigned nSubModuleID;
    char strSubInput[STR_LEN];
    unsigned nPubModuleID;
    char strPubOutput[STR_LEN];
    unsigned nIsPubConstant, nIndexModuleID;
    char strIndex[STR_LEN];
    unsigned nIsIndexConstant;
} Subscribe;
typedef struct { unsigned nGroupId, nSonModuNum, anModuleId[GROUP_MAX], nReserved[4]; } GroupInfo;
/* IMVS_MODULE_IO_INFO_LIST, IMVS_MODULE_PARAM_LIST, IMVS_DYNAMIC_PARAM_RELATION_LIST, IMVS_BIND_MODULE_PARAM_INFO
   (and its lists: IMVS_BIND_/IMVS_UNBIND_MODULE_PARAM_INFO_LIST, IMVS_GET_BIND_MODULE_PARAM_INFO_LIST) */
typedef struct { int nNum; struct { char strName[STR_LEN]; unsigned nValueType; } astIOInfo[IO_MAX]; } IOList;
typedef struct { int nNum; struct { char strParamName[STR_LEN], strParamValue[STR_LEN]; } astParamInfo[PARAM_MAX]; } ParamList;
typedef struct { unsigned nDestinID; char strDestinName[STR_LEN]; unsigned nSourceID; char strSourceName[STR_LEN]; } Relation;
typedef struct { int nNum; Relation astRelationInfo[RELATION_MAX]; } RelationList;
typedef struct { unsigned nModuleId; char strParamName[STR_LEN]; unsigned nBindModuleId; char strBindParamName[STR_LEN]; } Binding;
typedef struct { unsigned nNum; Binding ast[BIND_MAX]; } BindList;
typedef struct { int nTotalNum, nNum; Binding ast[BIND_MAX]; } GetBindList;
/* IMVS_GET_BINARY_LENGTH_INFO, IMVS_GET_BINARY_DATA_INFO */
typedef struct { char strName[STR_LEN]; unsigned nBinaryLength; } BinaryLength;
typedef struct { char strName[STR_LEN]; void *pBinaryData; unsigned nBinaryDataMallocSize, nBinaryLength; } GetBinary;
/* IMVS_INPUT_INT_INFO / IMVS_INPUT_FLOAT_INFO / IMVS_INPUT_STRING_INFO (values of 4096 bytes) and their lists,
   IMVS_MODULE_INPUT_DATA_INFO, IMVS_PF_INPUT_IMAGE_INFO */
typedef struct { char strParamName[128]; int nValueNum; void *pValue; } InputInfo;
typedef struct { int nNum; InputInfo *pstList; } InputList;
typedef struct { char strParamName[128]; unsigned nDataLen; void *pData; } InputData;
typedef struct
{
    unsigned nModuleID;
    char strParamName[STR_LEN];
    int nWidth, nHeight, nPixelFormat;
    unsigned nDataLen;
    void *pData;
} InputImage;
/* IMVS_UIPARAM_INFO: a UI parameter of an object */
typedef struct { unsigned nModuleID; char strParamName[STR_LEN]; } UIParamInfo;

API int IMVS_GetFirstLayerModuleTree(void *h, unsigned id, unsigned objectType, ModuleInfoList **tree);

static PtrList *new_list(int n, size_t size)
{
    PtrList *l = calloc(1, sizeof *l + n * size + 1);
    l->nNum = n;
    l->p = l + 1;
    return l;
}

static int in_list(IdList *ids, unsigned id)
{
    for (int i = 0; ids && i < ids->nNum; i++)
        if (ids->pnModuleId[i] == id)
            return 1;
    return 0;
}

static int starts(const char *s, const char *prefix)
{
    return strncmp(s, prefix, strlen(prefix)) == 0;
}

/* The data of every link named with prefix that match accepts, as a list in one malloc'ed block. */
static PtrList *collect(const char *prefix, size_t size, int (*match)(Module *, Value *, const void *), const void *arg)
{
    PtrList *l = NULL;
    for (int pass = 0; pass < 2; pass++)
    {
        int n = 0;
        for (Module *m = g.modules; m; m = m->next)
            for (Value *v = m->links; v; v = v->next)
                if (starts(v->name, prefix) && match(m, v, arg))
                {
                    if (l)
                        memcpy((char *)l->p + n * size, v->data, size);
                    n++;
                }
        if (!l)
            l = new_list(n, size);
    }
    return l;
}

static void link_set(Module *m, const char *key, const void *data, int len, unsigned other)
{
    value_set(&m->links, key, V_BYTES, data, len, 1)->width = (int)other;
}

/* Renames the link prefix<oldName> of m to prefix<newName>; NULL when there is none. */
static Value *link_rename(Module *m, const char *prefix, const char *oldName, const char *newName)
{
    char key[KEY_LEN];
    snprintf(key, sizeof key, "%s%s", prefix, oldName);
    Value *v = value_find(m->links, key);
    snprintf(key, sizeof key, "%s%s", prefix, newName);
    if (v)
        copy_str(v->name, key, STR_LEN);
    return v;
}

static int link_remove(Value **list, const char *key)
{
    if (!value_find(*list, key))
        return IMVS_EC_NOT_FOUND;
    value_remove(list, key);
    return IMVS_EC_OK;
}

/* Reports a module and its group members as gone and drops the links to them. */
static void unregister(Module *gone)
{
    for (Module *s = g.modules; s; s = s->next)
        if (s->groupId == gone->id)
            unregister(s);
    for (Module *m = g.modules; m; m = m->next)
        for (Value **pv = &m->links; *pv;)
            if ((*pv)->width == (int)gone->id)
                value_remove(pv, (*pv)->name);
            else
                pv = &(*pv)->next;
    ModuleInfo info = module_info(gone);
    emit(UNREGISTER_MODULE, &info);
}

static int close_module(void *h, unsigned id)
{
    MODULE(h, id);
    unregister(m);
    delete_module(id);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

/* A value as text: a number, a string value's first string, or the hex of other data. */
static void value_text(Value *v, char *buf, size_t size)
{
    buf[0] = 0;
    if (v->len == 0)
        return;
    if (v->type == V_INT)
        snprintf(buf, size, "%d", *(int *)v->data);
    else if (v->type == V_FLOAT)
        snprintf(buf, size, "%g", *(float *)v->data);
    else if (v->type == V_DOUBLE)
        snprintf(buf, size, "%.15g", *(double *)v->data);
    else if (v->type == V_STRING)
        snprintf(buf, size, "%.*s", (int)strnlen((char *)v->data, v->len), (char *)v->data);
    else
        for (int i = 0; i < v->len && 2 * (size_t)i + 2 < size; i++)
            sprintf(buf + 2 * i, "%02X", v->data[i]);
}

/* Copies the text of a value into buf of size bytes. */
static int text_out(Value *v, char *buf, unsigned size)
{
    char text[4096];
    if (!v)
        return IMVS_EC_NOT_FOUND;
    value_text(v, text, sizeof text);
    if (!buf || strlen(text) >= size)
        return IMVS_EC_BUFFER_SMALL;
    strcpy(buf, text);
    return IMVS_EC_OK;
}

/* Hands out a malloc'ed copy of a value's data. */
static int data_out(Value *v, void **data, unsigned *len, int missing)
{
    if (!v)
        return missing;
    *data = malloc(v->len + 1);
    memcpy(*data, v->data, v->len);
    *len = v->len;
    return IMVS_EC_OK;
}

static void set_string(Value **list, const char *key, const char *s)
{
    value_set(list, key, V_STRING, s ? s : "", s ? (int)strlen(s) + 1 : 1, 1);
}

/* Sets a parameter from its text: an int, float or double parameter stays one; else it becomes a string. */
static void set_param(Value **list, const char *key, const char *s)
{
    Value *v = value_find(*list, key);
    int i = s ? (int)strtol(s, NULL, 10) : 0;
    float f = s ? strtof(s, NULL) : 0;
    double d = s ? strtod(s, NULL) : 0;
    if (v && v->type == V_INT)
        value_set(list, key, V_INT, &i, sizeof i, 1);
    else if (v && v->type == V_FLOAT)
        value_set(list, key, V_FLOAT, &f, sizeof f, 1);
    else if (v && v->type == V_DOUBLE)
        value_set(list, key, V_DOUBLE, &d, sizeof d, 1);
    else
        set_string(list, key, s);
}

/* The UI parameters of the solution (id 0), a process or a module; NULL when there is no such object. */
static Value **ui_list(unsigned id)
{
    Process *p = find_process(id);
    Module *m = find_module(id);
    return id == 0 ? &g.uiParams : p ? &p->uiParams : m ? &m->uiParams : NULL;
}

/* The inputs of a module or a process; NULL when there is no such object. */
static Value **input_list(unsigned id)
{
    Process *p = find_process(id);
    Module *m = find_module(id);
    return m ? &m->inputs : p ? &p->inputs : NULL;
}

/* ---- modules ---- */

API int IMVS_AddOneModule(void *h, AddModule *in, ModuleInfo *out)
{
    CHECK_HANDLE(h);
    lock();
    int ret = find_process(in->nProcessID) ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
    if (ret == IMVS_EC_OK)
    {
        Module *m = add_module(0, in->nProcessID, in->strModuleName, in->strDisplayName[0] ? in->strDisplayName : in->strModuleName);
        *out = module_info(m);
        set_modified();
        emit(REGISTER_MODULE, out);
    }
    unlock();
    return ret;
}

/* A module of that type, named as its type. */
API int IMVS_AddOneModuleWithProcId(void *h, const char *type, unsigned procId)
{
    AddModule in = { procId };
    ModuleInfo out;
    copy_str(in.strModuleName, type, STR_LEN);
    return IMVS_AddOneModule(h, &in, &out);
}

API int IMVS_CloseOneModule(void *h, unsigned id) { return close_module(h, id); }
API int IMVS_DeleteGroupModule(void *h, unsigned id) { return close_module(h, id); }

API int IMVS_EnableModule(void *h, unsigned id, unsigned enable)
{
    MODULE(h, id);
    m->enabled = enable != 0;
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetModuleState(void *h, unsigned id, unsigned *state)
{
    MODULE(h, id);
    *state = m->enabled;
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetModuDisplayName(void *h, unsigned id, const char *name)
{
    MODULE(h, id);
    copy_str(m->displayName, name, STR_LEN);
    set_modified();
    ModuleInfo info = module_info(m);
    emit(UPDATE_MODULE, &info);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_ConnectOneModule(void *h, unsigned pre, unsigned next)
{
    char key[KEY_LEN];
    Connect c = { pre, next };
    MODULE(h, pre);
    int ret = find_module(next) ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
    snprintf(key, sizeof key, "C:%u", next);
    if (ret == IMVS_EC_OK)
        link_set(m, key, &c, sizeof c, next);
    unlock();
    return ret;
}

API int IMVS_DisConnectOneModule(void *h, unsigned pre, unsigned next)
{
    char key[KEY_LEN];
    MODULE(h, pre);
    snprintf(key, sizeof key, "C:%u", next);
    int ret = link_remove(&m->links, key);
    unlock();
    return ret;
}

static int touches(Module *m, Value *v, const void *ids)
{
    Connect *c = (Connect *)v->data;
    return in_list((IdList *)ids, c->nPreModuleID) || in_list((IdList *)ids, c->nNextModuleID);
}

API int IMVS_GetMultiModuleConnect(void *h, IdList *ids, PtrList **out)
{
    CHECK_HANDLE(h);
    lock();
    *out = collect("C:", sizeof(Connect), touches, ids);
    unlock();
    return IMVS_EC_OK;
}

/* ---- subscriptions ---- */

API int IMVS_SubscribeResultEx(void *h, Subscribe *s)
{
    char key[KEY_LEN];
    MODULE(h, s->nSubModuleID);
    int ret = s->nIsPubConstant || find_module(s->nPubModuleID) ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
    snprintf(key, sizeof key, "S:%s", s->strSubInput);
    if (ret == IMVS_EC_OK)
        link_set(m, key, s, sizeof *s, s->nIsPubConstant ? 0 : s->nPubModuleID);
    unlock();
    return ret;
}

API int IMVS_UnSubscribeResultEx(void *h, Subscribe *s)
{
    char key[KEY_LEN];
    MODULE(h, s->nSubModuleID);
    snprintf(key, sizeof key, "S:%s", s->strSubInput);
    int ret = link_remove(&m->links, key);
    unlock();
    return ret;
}

static int subscriber_in(Module *m, Value *v, const void *ids)
{
    return in_list((IdList *)ids, m->id);
}

API int IMVS_GetMultiModuleSubscribe(void *h, IdList *ids, PtrList **out)
{
    CHECK_HANDLE(h);
    lock();
    *out = collect("S:", sizeof(Subscribe), subscriber_in, ids);
    unlock();
    return IMVS_EC_OK;
}

typedef struct { unsigned id; const char *io; } Output;

static int subscribes_to(Module *m, Value *v, const void *arg)
{
    const Output *o = arg;
    Subscribe *s = (Subscribe *)v->data;
    return !s->nIsPubConstant && s->nPubModuleID == o->id && strcmp(s->strPubOutput, o->io) == 0;
}

/* The subscriptions of the module's output io (whatever the subscription type asked). */
API int IMVS_QueryIOBeSubscribed(void *h, unsigned id, const char *io, int type, PtrList **out)
{
    Output o = { id, io ? io : "" };
    MODULE(h, id);
    *out = collect("S:", sizeof(Subscribe), subscribes_to, &o);
    unlock();
    return IMVS_EC_OK;
}

/* The subscription of input oldName goes on under newName, from the same publisher. */
API int IMVS_ModifyModuleSubInputName(void *h, unsigned id, const char *oldName, const char *newName)
{
    MODULE(h, id);
    Value *v = link_rename(m, "S:", oldName, newName);
    if (v) /* zero-padded: the SDK reads the whole field */
        strncpy(((Subscribe *)v->data)->strSubInput, newName, STR_LEN - 1);
    unlock();
    return v ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

/* Drops the subscriptions of the module's output io. */
API int IMVS_DeleteIOBeSubscribedByParams(void *h, unsigned id, const char *io)
{
    Output o = { id, io ? io : "" };
    MODULE(h, id);
    for (Module *s = g.modules; s; s = s->next)
        for (Value **pv = &s->links; *pv;)
            if (starts((*pv)->name, "S:") && subscribes_to(s, *pv, &o))
                value_remove(pv, (*pv)->name);
            else
                pv = &(*pv)->next;
    unlock();
    return IMVS_EC_OK;
}

/* The links of the modules that IMVS_GetFirstLayerModuleTree lists for object id, as IMVS_GetMulti* give them. */
static int first_layer(void *h, unsigned id, unsigned type, const char *prefix, size_t size,
                       int (*match)(Module *, Value *, const void *), PtrList **out)
{
    ModuleInfoList *tree;
    lock();
    int ret = IMVS_GetFirstLayerModuleTree(h, id, type, &tree);
    if (ret == IMVS_EC_OK)
    {
        IdList ids = { tree->nNum, malloc((tree->nNum + 1) * sizeof(unsigned)) };
        for (int i = 0; i < tree->nNum; i++)
            ids.pnModuleId[i] = tree->pstModuleInfo[i].nModuleID;
        *out = collect(prefix, size, match, &ids);
        free(ids.pnModuleId);
        free(tree);
    }
    unlock();
    return ret;
}

API int IMVS_GetFirstLayerModuleConnect(void *h, unsigned id, unsigned type, PtrList **out)
{
    return first_layer(h, id, type, "C:", sizeof(Connect), touches, out);
}

API int IMVS_GetFirstLayerModuleSubscribe(void *h, unsigned id, unsigned type, PtrList **out)
{
    return first_layer(h, id, type, "S:", sizeof(Subscribe), subscriber_in, out);
}

/* ---- groups ---- */

API int IMVS_AddGroupSonModule(void *h, GroupInfo *gi)
{
    MODULE(h, gi->nGroupId);
    int ret = IMVS_EC_OK;
    for (unsigned i = 0; i < gi->nSonModuNum && i < GROUP_MAX; i++)
    {
        Module *s = find_module(gi->anModuleId[i]);
        if (!s || s == m)
            ret = IMVS_EC_NOT_FOUND;
        else
        {
            s->groupId = m->id;
            s->procId = m->procId;
        }
    }
    set_modified();
    unlock();
    return ret;
}

API int IMVS_RemoveGroupSonModule(void *h, GroupInfo *gi)
{
    MODULE(h, gi->nGroupId);
    int ret = IMVS_EC_OK;
    for (unsigned i = 0; i < gi->nSonModuNum && i < GROUP_MAX; i++)
    {
        Module *s = find_module(gi->anModuleId[i]);
        if (s && s->groupId == m->id)
            s->groupId = 0;
        else
            ret = IMVS_EC_NOT_FOUND;
    }
    set_modified();
    unlock();
    return ret;
}

/* ---- IO info ---- */

static int get_io(void *h, unsigned id, const char *key, IOList **out)
{
    MODULE(h, id);
    Value *v = value_find(m->links, key);
    *out = calloc(1, sizeof(IOList));
    if (v)
        memcpy(*out, v->data, sizeof(IOList));
    unlock();
    return IMVS_EC_OK;
}

static int set_io(void *h, unsigned id, const char *key, IOList *in)
{
    MODULE(h, id);
    link_set(m, key, in, sizeof *in, 0);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetModuInputIOInfo(void *h, unsigned id, IOList **out) { return get_io(h, id, "IO:in", out); }
/* Export and display outputs are the same list here. */
API int IMVS_GetModuOutputIOInfo(void *h, unsigned id, unsigned type, IOList **out) { return get_io(h, id, "IO:out", out); }
API int IMVS_SetModuInputIOInfo(void *h, unsigned id, IOList *in) { return set_io(h, id, "IO:in", in); }
API int IMVS_SetModuOutputIOInfo(void *h, unsigned id, IOList *in) { return set_io(h, id, "IO:out", in); }

/* ---- parameters, binary data and inputs ---- */

API int IMVS_SetParamValue(void *h, unsigned id, const char *name, const char *value)
{
    MODULE(h, id);
    set_param(&m->params, name, value);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetParamValue(void *h, unsigned id, const char *name, unsigned size, char *value)
{
    MODULE(h, id);
    int ret = text_out(value_find(m->params, name), value, size);
    unlock();
    return ret;
}

API int IMVS_GetParamList(void *h, unsigned id, ParamList *out)
{
    MODULE(h, id);
    memset(out, 0, sizeof *out);
    for (Value *v = m->params; v && out->nNum < PARAM_MAX; v = v->next, out->nNum++)
    {
        copy_str(out->astParamInfo[out->nNum].strParamName, v->name, STR_LEN);
        value_text(v, out->astParamInfo[out->nNum].strParamValue, STR_LEN);
    }
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetParamList(void *h, unsigned id, ParamList *in)
{
    MODULE(h, id);
    for (int i = 0; i < in->nNum && i < PARAM_MAX; i++)
        set_param(&m->params, in->astParamInfo[i].strParamName, in->astParamInfo[i].strParamValue);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

/* Only the image source's parameters here, but they are kept as any other's. */
API int IMVS_SetParamValueForImageSource(void *h, unsigned id, const char *name, const char *value)
{
    return IMVS_SetParamValue(h, id, name, value);
}

/* Replaces the parameters of m by copies of list. */
static void set_params(Module *m, Value *list)
{
    Value *old = m->params, **end = &m->params;
    m->params = NULL;
    copy_values(&end, list);
    value_free_all(&old);
    set_modified();
}

/* The target's parameters become the source's; the algorithm copy only between modules of one type. */
static int copy_params(void *h, unsigned src, unsigned dst, int sameType)
{
    MODULE(h, dst);
    Module *s = find_module(src);
    int ret = !s ? IMVS_EC_NOT_FOUND : sameType && strcmp(s->type, m->type) != 0 ? IMVS_EC_NOT_SUPPORT : IMVS_EC_OK;
    if (ret == IMVS_EC_OK)
        set_params(m, s->params);
    unlock();
    return ret;
}

API int IMVS_CopyModuleParam(void *h, unsigned src, unsigned dst) { return copy_params(h, src, dst, 0); }
API int IMVS_CopyModuleAlgParam(void *h, unsigned src, unsigned dst) { return copy_params(h, src, dst, 1); }

/* Back to the parameters the module was added (none) or loaded with. */
API int IMVS_SetDefaultParamList(void *h, unsigned id)
{
    MODULE(h, id);
    set_params(m, m->defaults);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetBinaryLength(void *h, unsigned id, BinaryLength *info, unsigned wait)
{
    MODULE(h, id);
    Value *v = value_find(m->binary, info->strName);
    if (v)
        info->nBinaryLength = v->len;
    unlock();
    return v ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

API int IMVS_GetBinaryData(void *h, unsigned id, GetBinary *info, unsigned wait)
{
    MODULE(h, id);
    Value *v = value_find(m->binary, info->strName);
    int ret = !v ? IMVS_EC_NOT_FOUND : info->nBinaryDataMallocSize < (unsigned)v->len ? IMVS_EC_BUFFER_SMALL : IMVS_EC_OK;
    if (v)
        info->nBinaryLength = v->len;
    if (ret == IMVS_EC_OK)
        memcpy(info->pBinaryData, v->data, v->len);
    unlock();
    return ret;
}

API int IMVS_GetBinaryDataEx(void *h, unsigned id, GetBinary *info, unsigned wait)
{
    return IMVS_GetBinaryData(h, id, info, wait);
}

API int IMVS_SetBinaryData(void *h, unsigned id, SetBinary *info, unsigned wait)
{
    MODULE(h, id);
    value_set(&m->binary, info->strName, V_BYTES, info->pBinaryData, info->nBinaryLenth, 1);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

/* Inputs of numbers: each named list of nValueNum elements of 4 bytes. */
static int set_numbers(void *h, unsigned id, InputList *l, int type)
{
    INPUTS(h, id);
    for (int i = 0; i < l->nNum; i++)
        value_set(inputs, l->pstList[i].strParamName, type, l->pstList[i].pValue, 4 * l->pstList[i].nValueNum, l->pstList[i].nValueNum);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetInputInt(void *h, unsigned id, InputList *l) { return set_numbers(h, id, l, V_INT); }
API int IMVS_SetInputFloat(void *h, unsigned id, InputList *l) { return set_numbers(h, id, l, V_FLOAT); }

/* Strings come in blocks of 4096 bytes; they are kept one after the other, each NUL-terminated. */
API int IMVS_SetInputString(void *h, unsigned id, InputList *l)
{
    INPUTS(h, id);
    for (int i = 0; i < l->nNum; i++)
    {
        InputInfo *in = &l->pstList[i];
        char *all = malloc((size_t)in->nValueNum * 4097 + 1), *end = all;
        for (int k = 0; k < in->nValueNum; k++)
        {
            const char *s = (char *)in->pValue + (size_t)k * 4096;
            size_t n = strnlen(s, 4096);
            memcpy(end, s, n);
            end += n;
            *end++ = 0;
        }
        value_set(inputs, in->strParamName, V_STRING, all, (int)(end - all), in->nValueNum);
        free(all);
    }
    unlock();
    return IMVS_EC_OK;
}

static int set_data(void *h, unsigned id, InputData *in, int type)
{
    INPUTS(h, id);
    value_set(inputs, in->strParamName, type, in->pData, (int)in->nDataLen, 1);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetInputImage(void *h, unsigned id, InputData *in) { return set_data(h, id, in, V_IMAGE); }
API int IMVS_SetInputBytes(void *h, unsigned id, InputData *in) { return set_data(h, id, in, V_BYTES); }
/* A point set is kept as a chunk. */
API int IMVS_SetInputPointset(void *h, unsigned id, InputData *in) { return set_data(h, id, in, V_CHUNK); }

API int IMVS_PF_SetImageData(void *h, InputImage *in)
{
    MODULE(h, in->nModuleID);
    Value *v = value_set(&m->inputs, in->strParamName, V_IMAGE, in->pData, (int)in->nDataLen, 1);
    v->width = in->nWidth;
    v->height = in->nHeight;
    v->format = in->nPixelFormat;
    unlock();
    return IMVS_EC_OK;
}

/* ---- dynamic parameters, their values and relations ---- */

static void dynamic_key(char *key, const char *kind, const char *name, const char *optional)
{
    snprintf(key, KEY_LEN, "%s:%s|%s", kind, name ? name : "", optional ? optional : "");
}

/* Gives the run, binary and UI values of dynamic parameter name (whatever their optional parameter) to newName,
   or drops them when newName is NULL. */
static void move_dynamic_values(Module *m, const char *name, const char *newName)
{
    static const char *kinds[] = { "DR", "DB", "DU" };
    char prefix[KEY_LEN], key[KEY_LEN];
    for (int k = 0; k < 3; k++)
    {
        dynamic_key(prefix, kinds[k], name, NULL);
        for (Value **pv = &m->links; *pv;)
            if (!starts((*pv)->name, prefix))
                pv = &(*pv)->next;
            else if (!newName)
                value_remove(pv, (*pv)->name);
            else
            {
                dynamic_key(key, kinds[k], newName, (*pv)->name + strlen(prefix));
                copy_str((*pv)->name, key, STR_LEN);
                pv = &(*pv)->next;
            }
    }
}

API int IMVS_AddDynamicParam(void *h, unsigned id, const char *name)
{
    char key[KEY_LEN];
    MODULE(h, id);
    snprintf(key, sizeof key, "D:%s", name);
    if (!value_find(m->links, key))
        set_string(&m->links, key, "");
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_ModifyDynamicParam(void *h, unsigned id, const char *oldName, const char *newName)
{
    MODULE(h, id);
    Value *v = link_rename(m, "D:", oldName, newName);
    if (v)
        move_dynamic_values(m, oldName, newName);
    unlock();
    return v ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
}

API int IMVS_DeleteDynamicParam(void *h, unsigned id, const char *name)
{
    char key[KEY_LEN];
    MODULE(h, id);
    snprintf(key, sizeof key, "D:%s", name);
    int ret = link_remove(&m->links, key);
    if (ret == IMVS_EC_OK)
        move_dynamic_values(m, name, NULL);
    unlock();
    return ret;
}

/* The dynamic parameters with their run values (those given without optional parameter). */
API int IMVS_GetAllDynamicParam(void *h, unsigned id, ParamList *out)
{
    char key[KEY_LEN];
    MODULE(h, id);
    memset(out, 0, sizeof *out);
    for (Value *v = m->links; v && out->nNum < PARAM_MAX; v = v->next)
        if (starts(v->name, "D:"))
        {
            snprintf(key, sizeof key, "DR:%s|", v->name + 2);
            Value *run = value_find(m->links, key);
            copy_str(out->astParamInfo[out->nNum].strParamName, v->name + 2, STR_LEN);
            if (run)
                value_text(run, out->astParamInfo[out->nNum].strParamValue, STR_LEN);
            out->nNum++;
        }
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_SetDynamicRunParamValue(void *h, unsigned id, const char *name, const char *value, const char *optional)
{
    char key[KEY_LEN];
    MODULE(h, id);
    dynamic_key(key, "DR", name, optional);
    set_string(&m->links, key, value);
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetDynamicRunParamValue(void *h, unsigned id, const char *name, unsigned size, char *value, const char *optional)
{
    char key[KEY_LEN];
    MODULE(h, id);
    dynamic_key(key, "DR", name, optional);
    int ret = text_out(value_find(m->links, key), value, size);
    unlock();
    return ret;
}

static int set_dynamic_data(void *h, unsigned id, const char *kind, const char *name, void *data, unsigned len, const char *optional)
{
    char key[KEY_LEN];
    MODULE(h, id);
    dynamic_key(key, kind, name, optional);
    value_set(&m->links, key, V_BYTES, data, (int)len, 1);
    unlock();
    return IMVS_EC_OK;
}

static int get_dynamic_data(void *h, unsigned id, const char *kind, const char *name, void **data, unsigned *len, const char *optional, int missing)
{
    char key[KEY_LEN];
    MODULE(h, id);
    dynamic_key(key, kind, name, optional);
    int ret = data_out(value_find(m->links, key), data, len, missing);
    unlock();
    return ret;
}

API int IMVS_SetDynamicBinaryParamValue(void *h, unsigned id, const char *name, void *data, unsigned len, const char *optional)
{
    return set_dynamic_data(h, id, "DB", name, data, len, optional);
}

API int IMVS_GetDynamicBinaryParamValue(void *h, unsigned id, const char *name, void **data, unsigned *len, const char *optional)
{
    return get_dynamic_data(h, id, "DB", name, data, len, optional, IMVS_EC_NOT_FOUND);
}

API int IMVS_SetDynamicUIParamValue(void *h, unsigned id, const char *name, void *data, unsigned len, const char *optional)
{
    return set_dynamic_data(h, id, "DU", name, data, len, optional);
}

/* A missing UI value answers IMVS_EC_PARAM, which the SDK turns into null. */
API int IMVS_GetDynamicUIParamValue(void *h, unsigned id, const char *name, void **data, unsigned *len, const char *optional)
{
    return get_dynamic_data(h, id, "DU", name, data, len, optional, IMVS_EC_PARAM);
}

API int IMVS_DeleteDynamicRelateUIParamValue(void *h, unsigned id, const char *name, int fuzzy, const char *optional)
{
    char key[KEY_LEN];
    MODULE(h, id);
    dynamic_key(key, "DU", name, optional);
    value_remove(&m->links, key);
    unlock();
    return IMVS_EC_OK;
}

static void relation_key(char *key, const char *source, unsigned dest, const char *destName)
{
    snprintf(key, KEY_LEN, "RL:%s|%u|%s", source ? source : "", dest, destName ? destName : "");
}

/* A relation is kept by its source module. */
API int IMVS_AddDynamicParamRelation(void *h, unsigned dest, const char *destName, unsigned source, const char *sourceName)
{
    char key[KEY_LEN];
    Relation r = { dest, "", source, "" };
    copy_str(r.strDestinName, destName, STR_LEN);
    copy_str(r.strSourceName, sourceName, STR_LEN);
    MODULE(h, source);
    int ret = find_module(dest) ? IMVS_EC_OK : IMVS_EC_NOT_FOUND;
    relation_key(key, sourceName, dest, destName);
    if (ret == IMVS_EC_OK)
        link_set(m, key, &r, sizeof r, dest);
    unlock();
    return ret;
}

API int IMVS_GetDynamicParamRelationByKey(void *h, unsigned source, const char *sourceName, RelationList *out)
{
    char prefix[KEY_LEN];
    MODULE(h, source);
    snprintf(prefix, sizeof prefix, "RL:%s|", sourceName ? sourceName : "");
    memset(out, 0, sizeof *out);
    for (Value *v = m->links; v && out->nNum < RELATION_MAX; v = v->next)
        if (starts(v->name, prefix))
            memcpy(&out->astRelationInfo[out->nNum++], v->data, sizeof(Relation));
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_DeleteDynamicParamRelation(void *h, unsigned dest, const char *destName, unsigned source, const char *sourceName)
{
    char key[KEY_LEN];
    MODULE(h, source);
    relation_key(key, sourceName, dest, destName);
    int ret = link_remove(&m->links, key);
    unlock();
    return ret;
}

/* ---- container relations: IMVS_CONTAINER_RELATE_MODULE_INFO is empty in the SDK, so none is recorded ---- */

API int IMVS_AddContainerRelateModule(void *h, void *info)
{
    CHECK_HANDLE(h);
    return IMVS_EC_OK;
}

API int IMVS_GetContainerRelateModuleInfo(void *h, void *info)
{
    CHECK_HANDLE(h);
    return IMVS_EC_OK;
}

/* A module is related to no container: id and type 0. */
API int IMVS_GetContainerModuInfoByRelateModuID(void *h, int id, unsigned *containerId, int *containerType)
{
    MODULE(h, (unsigned)id);
    *containerId = 0;
    *containerType = 0;
    unlock();
    return IMVS_EC_OK;
}

/* ---- parameter bindings: kept by the module whose parameter is bound ---- */

API int IMVS_SetModuleParamBinding(void *h, BindList *l)
{
    char key[KEY_LEN];
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    lock();
    for (unsigned i = 0; i < l->nNum && i < BIND_MAX; i++)
    {
        Module *m = find_module(l->ast[i].nModuleId);
        snprintf(key, sizeof key, "B:%s", l->ast[i].strParamName);
        if (m)
            link_set(m, key, &l->ast[i], sizeof(Binding), l->ast[i].nBindModuleId);
        else
            ret = IMVS_EC_NOT_FOUND;
    }
    unlock();
    return ret;
}

API int IMVS_DelModuleParamBinding(void *h, BindList *l)
{
    char key[KEY_LEN];
    int ret = IMVS_EC_OK;
    CHECK_HANDLE(h);
    lock();
    for (unsigned i = 0; i < l->nNum && i < BIND_MAX; i++)
    {
        Module *m = find_module(l->ast[i].nModuleId);
        snprintf(key, sizeof key, "B:%s", l->ast[i].strParamName);
        if (!m || link_remove(&m->links, key) != IMVS_EC_OK)
            ret = IMVS_EC_NOT_FOUND;
    }
    unlock();
    return ret;
}

/* The bindings from the index-th on, at most num of them; nTotalNum counts them all. */
API int IMVS_GetModuleParamBindingList(void *h, unsigned id, int index, int num, GetBindList *out)
{
    MODULE(h, id);
    memset(out, 0, sizeof *out);
    for (Value *v = m->links; v; v = v->next)
        if (starts(v->name, "B:") && out->nTotalNum++ >= index && out->nNum < num && out->nNum < BIND_MAX)
            memcpy(&out->ast[out->nNum++], v->data, sizeof(Binding));
    unlock();
    return IMVS_EC_OK;
}

/* ---- links read from a file ---- */

void map_links(Module *m, unsigned map[2][4096], unsigned n)
{
    char key[KEY_LEN];
    for (Value *v = m->links; v; v = v->next)
    {
        v->width = (int)map_id(map, n, (unsigned)v->width);
        if (starts(v->name, "C:"))
        {
            Connect *c = (Connect *)v->data;
            c->nPreModuleID = map_id(map, n, c->nPreModuleID);
            c->nNextModuleID = map_id(map, n, c->nNextModuleID);
            snprintf(key, sizeof key, "C:%u", c->nNextModuleID);
            copy_str(v->name, key, STR_LEN);
        }
        else if (starts(v->name, "S:"))
        {
            Subscribe *s = (Subscribe *)v->data;
            s->nSubModuleID = map_id(map, n, s->nSubModuleID);
            s->nPubModuleID = map_id(map, n, s->nPubModuleID);
            s->nIndexModuleID = map_id(map, n, s->nIndexModuleID);
        }
        else if (starts(v->name, "RL:"))
        {
            Relation *r = (Relation *)v->data;
            r->nDestinID = map_id(map, n, r->nDestinID);
            r->nSourceID = map_id(map, n, r->nSourceID);
            relation_key(key, r->strSourceName, r->nDestinID, r->strDestinName);
            copy_str(v->name, key, STR_LEN);
        }
        else if (starts(v->name, "B:"))
        {
            Binding *b = (Binding *)v->data;
            b->nModuleId = map_id(map, n, b->nModuleId);
            b->nBindModuleId = map_id(map, n, b->nBindModuleId);
        }
    }
}

/* ---- UI parameters ---- */

API int IMVS_SetUIParamValue(void *h, unsigned id, const char *name, void *data, unsigned len, unsigned wait)
{
    UI_LIST(h, id);
    value_set(ui, name, V_BYTES, data, (int)len, 1);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

/* A missing key answers IMVS_EC_PARAM, which the SDK turns into null or false. */
API int IMVS_GetUIParamValueByKey(void *h, unsigned id, const char *name, void **data, unsigned *len, unsigned wait)
{
    UI_LIST(h, id);
    int ret = data_out(value_find(*ui, name), data, len, IMVS_EC_PARAM);
    unlock();
    return ret;
}

API int IMVS_CheckUIParamExist(void *h, unsigned id, const char *name)
{
    UI_LIST(h, id);
    int ret = value_find(*ui, name) ? IMVS_EC_OK : IMVS_EC_PARAM;
    unlock();
    return ret;
}

/* blur 0 deletes the key; else every key whose first blur characters are those of name. */
API int IMVS_DeleteUIParamValue(void *h, unsigned id, const char *name, unsigned blur)
{
    UI_LIST(h, id);
    for (Value **pv = ui; *pv;)
        if (blur ? strncmp((*pv)->name, name, blur) == 0 : strcmp((*pv)->name, name) == 0)
            value_remove(pv, (*pv)->name);
        else
            pv = &(*pv)->next;
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_DeleteAllUIParamValue(void *h, unsigned id)
{
    UI_LIST(h, id);
    value_free_all(ui);
    set_modified();
    unlock();
    return IMVS_EC_OK;
}

API int IMVS_GetUIParamValueByObject(void *h, unsigned id, PtrList **out)
{
    int n = 0;
    UI_LIST(h, id);
    for (Value *v = *ui; v; v = v->next)
        n++;
    *out = new_list(n, sizeof(UIParamInfo));
    UIParamInfo *e = (*out)->p;
    for (Value *v = *ui; v; v = v->next, e++)
    {
        e->nModuleID = id;
        copy_str(e->strParamName, v->name, STR_LEN);
    }
    unlock();
    return IMVS_EC_OK;
}

/* Drops every UI parameter the platform holds. */
API int IMVS_ReleaseUIParamData(void *h)
{
    CHECK_HANDLE(h);
    lock();
    value_free_all(&g.uiParams);
    for (Process *p = g.processes; p; p = p->next)
        value_free_all(&p->uiParams);
    for (Module *m = g.modules; m; m = m->next)
        value_free_all(&m->uiParams);
    unlock();
    return IMVS_EC_OK;
}

/* The UI parameters of the objects listed whose name is name, or contains it when fuzzy. */
API int IMVS_FuzzyQueryUIParamValue(void *h, IdList *ids, const char *name, int fuzzy, PtrList **out)
{
    CHECK_HANDLE(h);
    lock();
    *out = NULL;
    for (int pass = 0, n = 0; pass < 2; pass++, n = 0)
    {
        for (int i = 0; i < ids->nNum; i++)
        {
            Value **ui = ui_list(ids->pnModuleId[i]);
            for (Value *v = ui ? *ui : NULL; v; v = v->next)
                if (fuzzy ? strstr(v->name, name) != NULL : strcmp(v->name, name) == 0)
                {
                    UIParamInfo *e = *out ? (UIParamInfo *)(*out)->p + n : NULL;
                    if (e)
                    {
                        e->nModuleID = ids->pnModuleId[i];
                        copy_str(e->strParamName, v->name, STR_LEN);
                    }
                    n++;
                }
        }
        if (!*out)
            *out = new_list(n, sizeof(UIParamInfo));
    }
    unlock();
    return IMVS_EC_OK;
}

/* ---- calls whose structs are empty in the SDK (no member is read): they only succeed ---- */

static int accepted(void *h)
{
    CHECK_HANDLE(h);
    return IMVS_EC_OK;
}

API int IMVS_SetGroupIO(void *h, void *list) { return accepted(h); }
API int IMVS_SetGroupIOReportMode(void *h, void *list) { return accepted(h); }
API int IMVS_GetGroupIOReportMode(void *h, void *list) { return accepted(h); }
API int IMVS_PF_SetImageData3D(void *h, void *image) { return accepted(h); }
API int IMVS_ExportModuleData(void *h, void *list) { return accepted(h); }
API int IMVS_ImportModuleData(void *h, void *data) { return accepted(h); }
API int IMVS_ImportModuleDataEx(void *h, void *data, ModuleInfo *info) { return accepted(h); }
