/*
 * Stand-in for the vision platform's server SDK library (iMVS-6000PlatformSDK), which can't be had here.
 * It keeps the platform's state in memory: handles, the registered output callback, processes, modules and
 * their values. Solutions, exported processes and groups are files in its own plain text format.
 * No network: the server address given to IMVS_CreateHandle is only recorded.
 * Structs passed to or from the SDK mirror the layouts in VM.PlatformSDKCS (ImvsSdkDefine*.cs).
 */
#ifndef PLATFORM_H
#define PLATFORM_H

#include <pthread.h>
#include <stdio.h>

#define API __attribute__((visibility("default")))
/* The shared helpers below stay inside the library: a like-named function of the host process (such as glibc's
   delete_module) must not be called in their place. */
#pragma GCC visibility push(hidden)
#define STR_LEN 256
/* The platform's version, given with its details and written into exported processes and groups. */
#define PLATFORM_VERSION "4.3.0"
/* Default bounds of the result history, normal and group (start/end) results; settings HistoryNormalMax and
   HistoryGroupMax replace them. */
#define HISTORY_NORMAL_MAX 100
#define HISTORY_GROUP_MAX 100

/* Error codes; the SDK reads their text through IMVS_PF_GetErrorMsg. */
#define IMVS_EC_OK 0
#define IMVS_EC_PARAM ((int)0xE0000001)
#define IMVS_EC_NOT_SUPPORT ((int)0xE0000004)
#define IMVS_EC_OUT_RANGE ((int)0xE0000005)
#define IMVS_EC_HANDLE ((int)0xE0000006)
#define IMVS_EC_NOT_FOUND ((int)0xE0000007)
#define IMVS_EC_PASSWORD ((int)0xE0000008)
#define IMVS_EC_FILE ((int)0xE0000009)
#define IMVS_EC_NO_DONGLE ((int)0xE000000A)
#define IMVS_EC_NO_SOLUTION ((int)0xE000000B)
#define IMVS_EC_STARTED ((int)0xE000000D)
#define IMVS_EC_BUFFER_SMALL ((int)0xE0000012)
#define IMVS_EC_UNKNOWN ((int)0xE00000FF)

/* Value types, as IMVS_MODULE_VALUE_TYPE. */
enum { V_INT = 1, V_FLOAT = 2, V_STRING = 3, V_IMAGE = 4, V_CHUNK = 5, V_BYTES = 6, V_DOUBLE = 7 };

/* A named value: a module parameter, input, UI parameter or binary datum, or a platform setting. */
typedef struct Value
{
    char name[STR_LEN];
    int type;               /* V_* */
    int num;                /* element count: int32, float, double or NUL-terminated strings */
    unsigned char *data;    /* the elements, or an image's or a byte block's bytes */
    int len;                /* bytes in data */
    int width, height, format; /* images */
    struct Value *next;
} Value;

typedef struct Module
{
    unsigned id, procId, groupId; /* groupId: the group module holding it, 0 for none */
    char name[STR_LEN], type[STR_LEN], displayName[STR_LEN];
    int enabled;
    unsigned runCount;
    Value *params, *inputs, *uiParams, *binary;
    Value *defaults;        /* the parameters it was added or loaded with */
    Value *links;           /* connections, subscriptions, dynamic params, relations, IO info, bindings (modules.c) */
    struct Results *results; /* recent results and report flags (results.c) */
    struct Module *next;
} Module;

typedef struct Process
{
    unsigned id;
    char name[STR_LEN];
    unsigned interval;      /* ms between the runs of a continuous run */
    int running;            /* a continuous run is on */
    pthread_t thread;
    unsigned runCount;
    unsigned stopNGAction, waitTime; /* kept for their getters: modules here never fail, runs end before returning */
    int shielded;           /* it does not run (solution.c) */
    Value *uiParams, *inputs; /* inputs: those the SDK names %name% */
    struct Process *next;
} Process;

typedef void (*OutputCallBack)(void *pInputStruct, void *pUser);

typedef struct Handle
{
    OutputCallBack callback;
    void *user;
    unsigned ip, port;
    char serverPath[1024];
    struct Handle *next;
} Handle;

typedef struct Platform
{
    pthread_mutex_t lock;   /* recursive */
    Handle *handles;
    Process *processes;
    Module *modules;
    unsigned nextProcId, nextModuleId;
    int solutionOpen, modified;
    char solutionPath[1024], password[STR_LEN];
    Value *uiParams;        /* solution-level UI parameters */
    Value *settings;        /* platform settings by name */
} Platform;

extern Platform g;

void lock(void);
void unlock(void);
/* The handle, or NULL when it is unknown. */
Handle *find_handle(void *h);
Process *find_process(unsigned id);
Module *find_module(unsigned id);
Process *add_process(unsigned id, const char *name);      /* id 0: next free id */
Module *add_module(unsigned id, unsigned procId, const char *type, const char *name);
void delete_module(unsigned id);
void delete_process(unsigned id);                          /* with its modules */
void clear_platform(void);                                 /* all processes, modules, solution values */

Value *value_find(Value *list, const char *name);
Value *value_set(Value **list, const char *name, int type, const void *data, int len, int num);
void value_remove(Value **list, const char *name);
void value_free_all(Value **list);
/* Appends copies of the values of list v at *end, which then points past them (results.c). */
void copy_values(Value ***end, Value *v);
/* A platform setting (g.settings) as a number; def when it was never set. */
unsigned setting_get(const char *name, unsigned def);
void setting_set(const char *name, unsigned value);

/* Reports the results of a module that has just run, through the callback (results.c); the run code calls it
   for each enabled module of a process after raising the module's run count, with self set for a self run. */
void report_module_result(Process *p, Module *m, int self);
void free_results(Module *m);
/* Notifications (results.c): the continuous run state of every process, and the open solution's path and
   password; the run and solution code send them when these change. */
void emit_continuous_states(void);
void emit_solution_info(void);
/* Marks the solution modified; its first change after a load or save sends the save notice. */
void set_modified(void);

/* Copies a C string into a fixed buffer, always terminated. */
void copy_str(char *dst, const char *src, size_t size);
/* Sends {infoType, data} to every handle's registered callback. */
void emit(int infoType, void *data);
/* IMVS_MODULE_INFO: a module as the SDK lists and registers it (strModuleName is its type). */
typedef struct
{
    unsigned nModuleID, nProcessID;
    char strModuleName[STR_LEN], strDisplayName[STR_LEN];
} ModuleInfo;
ModuleInfo module_info(Module *m);
/* IMVS_PROCESS_INFO. */
typedef struct
{
    unsigned nProcessID;
    char strProcessName[STR_LEN];
} ProcessInfo;
/* IMVS_SET_BINARY_DATA_INFO (modules.c, server.c). */
typedef struct { char strName[STR_LEN]; void *pBinaryData; unsigned nBinaryLenth; } SetBinary;
/* IMVS_MODULE_ID_LIST_EX. */
typedef struct
{
    int nNum;
    unsigned *pnModuleId;
    unsigned nReserved[4];
} IdList;
/* IMVS_REPORT_MODULE_STATUS_INFO and its list (_LIST_EX). */
typedef struct
{
    unsigned nModuleID;
    int bIsSelfRun;
} ModuleStatus;
typedef struct
{
    int nNum;
    ModuleStatus *pstModuleStatuInfo;
} ModuleStatusList;
/* IMVS_MODULE_INFO_LIST_EX, also IMVS_NODE_TREE_INFO_EX. */
typedef struct
{
    int nNum;
    ModuleInfo *pstModuleInfo;
} ModuleInfoList;
/* The modules for which pick(m, a, b) holds, in one block that IMVS_ReleaseDynamicMemory frees. */
ModuleInfoList *list_modules(int (*pick)(Module *m, unsigned a, unsigned b), unsigned a, unsigned b);

/* The plain text format: one line per process, module and value (see platform.c).
   write_process writes the process and its modules; write_module a module and its group members. */
void write_process(FILE *f, Process *p);
void write_module(FILE *f, Module *m);
void write_values(FILE *f, const char *list, Value *v);
/* Reads lines until EOF. Process and module ids are kept when keepIds is set, else new ones are given
   (the old-to-new map lets members follow their group and links name the new modules). Gives the first
   process or module read; returns how many processes and modules were read. */
int read_objects(FILE *f, int keepIds, unsigned intoProcId, Process **firstProc, Module **firstModule);
/* The new id of module id, given as map[1][i] for map[0][i] (i < n); id itself when it isn't there. */
unsigned map_id(unsigned map[2][4096], unsigned n, unsigned id);
/* Gives the module ids that m's links name (modules.c) their new ids by map. */
void map_links(Module *m, unsigned map[2][4096], unsigned n);

#pragma GCC visibility pop

#endif
