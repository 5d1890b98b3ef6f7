/*
 * Stand-in for the vision platform's server SDK library: the in-memory state shared by the other files,
 * the callback, and the plain text format of solutions and exported processes and groups:
 *   process <id> <interval> <name>
 *   module <id> <procId> <groupId> <enabled> <type>|<name>|<displayName>
 *   value <list> <type> <num> <width> <height> <format> <hex data or -> <name>
 * A module line belongs to the process line before it; with none before it, to the process a group is imported
 * into, or in a solution to none (a global module). A value belongs to the module or process line before
 * it (list P parameter, I input, U UI parameter, B binary datum, L link), or to the solution when it comes first
 * (list U UI parameter, G setting). Links keep the module ids they name; a reader that gives new ids maps them.
 */
#include <stdlib.h>
#include <string.h>
#include "platform.h"

typedef struct
{
    int nInfoType;
    void *pData;
} OUTPUT_PLATFORM_INFO;

Platform g;

__attribute__((constructor)) static void init_platform(void)
{
    pthread_mutexattr_t a;
    pthread_mutexattr_init(&a);
    pthread_mutexattr_settype(&a, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&g.lock, &a);
    g.nextProcId = 10000;
    g.nextModuleId = 1;
}

void lock(void) { pthread_mutex_lock(&g.lock); }
void unlock(void) { pthread_mutex_unlock(&g.lock); }

void copy_str(char *dst, const char *src, size_t size)
{
    snprintf(dst, size, "%s", src ? src : "");
}

Handle *find_handle(void *h)
{
    for (Handle *p = g.handles; p; p = p->next)
        if (p == h)
            return p;
    return NULL;
}

Process *find_process(unsigned id)
{
    for (Process *p = g.processes; p; p = p->next)
        if (p->id == id)
            return p;
    return NULL;
}

Module *find_module(unsigned id)
{
    for (Module *m = g.modules; m; m = m->next)
        if (m->id == id)
            return m;
    return NULL;
}

Process *add_process(unsigned id, const char *name)
{
    Process *p = calloc(1, sizeof(Process)), **end = &g.processes;
    p->id = id ? id : g.nextProcId;
    if (p->id >= g.nextProcId)
        g.nextProcId = p->id + 1;
    copy_str(p->name, name, STR_LEN);
    p->interval = 100;
    while (*end)
        end = &(*end)->next;
    *end = p;
    return p;
}

Module *add_module(unsigned id, unsigned procId, const char *type, const char *name)
{
    Module *m = calloc(1, sizeof(Module)), **end = &g.modules;
    m->id = id ? id : g.nextModuleId;
    if (m->id >= g.nextModuleId)
        g.nextModuleId = m->id + 1;
    m->procId = procId;
    m->enabled = 1;
    copy_str(m->type, type, STR_LEN);
    copy_str(m->name, name, STR_LEN);
    copy_str(m->displayName, name, STR_LEN);
    while (*end)
        end = &(*end)->next;
    *end = m;
    return m;
}

static void free_module(Module *m)
{
    value_free_all(&m->params);
    value_free_all(&m->inputs);
    value_free_all(&m->uiParams);
    value_free_all(&m->binary);
    value_free_all(&m->links);
    value_free_all(&m->defaults);
    free_results(m);
    free(m);
}

void delete_module(unsigned id)
{
    for (Module **pm = &g.modules; *pm;)
    {
        Module *m = *pm;
        if (m->id == id)
        {
            *pm = m->next;
            free_module(m);
        }
        else if (m->groupId == id)
        {
            delete_module(m->id);
            pm = &g.modules;
        }
        else
            pm = &m->next;
    }
}

void delete_process(unsigned id)
{
    for (Module **pm = &g.modules; *pm;)
    {
        Module *m = *pm;
        if (m->procId == id)
        {
            *pm = m->next;
            free_module(m);
        }
        else
            pm = &m->next;
    }
    for (Process **pp = &g.processes; *pp; pp = &(*pp)->next)
        if ((*pp)->id == id)
        {
            Process *p = *pp;
            *pp = p->next;
            p->running = 0;
            value_free_all(&p->uiParams);
            value_free_all(&p->inputs);
            if (p->thread)
                pthread_detach(p->thread);
            free(p);
            break;
        }
}

void clear_platform(void)
{
    while (g.processes)
        delete_process(g.processes->id);
    while (g.modules)
        delete_module(g.modules->id);
    value_free_all(&g.uiParams);
    g.nextProcId = 10000;
    g.nextModuleId = 1;
}

Value *value_find(Value *list, const char *name)
{
    for (; list; list = list->next)
        if (strcmp(list->name, name) == 0)
            return list;
    return NULL;
}

Value *value_set(Value **list, const char *name, int type, const void *data, int len, int num)
{
    Value *v = value_find(*list, name);
    if (!v)
    {
        Value **end = list;
        v = calloc(1, sizeof(Value));
        copy_str(v->name, name, STR_LEN);
        while (*end)
            end = &(*end)->next;
        *end = v;
    }
    free(v->data);
    v->data = malloc(len > 0 ? len : 1);
    if (len > 0 && data)
        memcpy(v->data, data, len);
    v->type = type;
    v->len = len > 0 ? len : 0;
    v->num = num;
    return v;
}

void value_remove(Value **list, const char *name)
{
    for (; *list; list = &(*list)->next)
        if (strcmp((*list)->name, name) == 0)
        {
            Value *v = *list;
            *list = v->next;
            free(v->data);
            free(v);
            return;
        }
}

void value_free_all(Value **list)
{
    while (*list)
        value_remove(list, (*list)->name);
}

unsigned setting_get(const char *name, unsigned def)
{
    Value *v = value_find(g.settings, name);
    return v && v->len == sizeof(unsigned) ? *(unsigned *)v->data : def;
}

void setting_set(const char *name, unsigned value)
{
    value_set(&g.settings, name, V_INT, &value, sizeof value, 1);
}

void set_modified(void)
{
    if (!g.modified)
    {
        g.modified = 1;
        emit(38, NULL); /* IMVS_SET_NEED_SHOW_SAVE_INFO */
    }
}

void emit(int infoType, void *data)
{
    OUTPUT_PLATFORM_INFO info = { infoType, data };
    lock();
    for (Handle *h = g.handles; h; h = h->next)
        if (h->callback)
            h->callback(&info, h->user);
    unlock();
}

ModuleInfo module_info(Module *m)
{
    ModuleInfo i = { m->id, m->procId };
    copy_str(i.strModuleName, m->type, STR_LEN);
    copy_str(i.strDisplayName, m->displayName, STR_LEN);
    return i;
}

ModuleInfoList *list_modules(int (*pick)(Module *m, unsigned a, unsigned b), unsigned a, unsigned b)
{
    int n = 0;
    for (Module *m = g.modules; m; m = m->next)
        n += pick(m, a, b) != 0;
    ModuleInfoList *l = malloc(sizeof *l + n * sizeof(ModuleInfo));
    l->nNum = 0;
    l->pstModuleInfo = (ModuleInfo *)(l + 1);
    for (Module *m = g.modules; m; m = m->next)
        if (pick(m, a, b))
            l->pstModuleInfo[l->nNum++] = module_info(m);
    return l;
}

void write_values(FILE *f, const char *list, Value *v)
{
    for (; v; v = v->next)
    {
        fprintf(f, "value %s %d %d %d %d %d ", list, v->type, v->num, v->width, v->height, v->format);
        if (v->len == 0)
            fputc('-', f);
        for (int i = 0; i < v->len; i++)
            fprintf(f, "%02x", v->data[i]);
        fprintf(f, " %s\n", v->name);
    }
}

void write_module(FILE *f, Module *m)
{
    fprintf(f, "module %u %u %u %d %s|%s|%s\n", m->id, m->procId, m->groupId, m->enabled, m->type, m->name, m->displayName);
    write_values(f, "P", m->params);
    write_values(f, "I", m->inputs);
    write_values(f, "U", m->uiParams);
    write_values(f, "B", m->binary);
    write_values(f, "L", m->links);
    for (Module *s = g.modules; s; s = s->next)
        if (s->groupId == m->id)
            write_module(f, s);
}

void write_process(FILE *f, Process *p)
{
    fprintf(f, "process %u %u %s\n", p->id, p->interval, p->name);
    write_values(f, "U", p->uiParams);
    write_values(f, "I", p->inputs);
    for (Module *m = g.modules; m; m = m->next)
        if (m->procId == p->id && m->groupId == 0)
            write_module(f, m);
}

unsigned map_id(unsigned map[2][4096], unsigned n, unsigned id)
{
    for (unsigned i = 0; i < n; i++)
        if (map[0][i] == id)
            return map[1][i];
    return id;
}

static void read_value(char *line, Value **list)
{
    char kind[8], hex[2], *p;
    int type, num, w, h, fmt, n = 0;
    if (!list || sscanf(line, "value %7s %d %d %d %d %d %n%1s", kind, &type, &num, &w, &h, &fmt, &n, hex) < 7)
        return;
    p = line + n;
    char *sp = strchr(p, ' ');
    if (!sp)
        return;
    *sp = 0;
    char *name = sp + 1;
    name[strcspn(name, "\r\n")] = 0;
    int len = strcmp(p, "-") == 0 ? 0 : (int)strlen(p) / 2;
    unsigned char *data = malloc(len + 1);
    for (int i = 0; i < len; i++)
        sscanf(p + 2 * i, "%2hhx", &data[i]);
    Value *v = value_set(list, name, type, data, len, num);
    v->width = w;
    v->height = h;
    v->format = fmt;
    free(data);
}

int read_objects(FILE *f, int keepIds, unsigned intoProcId, Process **firstProc, Module **firstModule)
{
    char *line = NULL; /* whole lines: a value's hex may be long */
    size_t cap = 0;
    unsigned map[2][4096], mapped = 0;
    Process *proc = NULL;
    Module *mod = NULL;
    int count = 0;
    while (getline(&line, &cap, f) > 0)
    {
        unsigned id, procId, groupId, interval;
        int enabled, n = 0;
        if (sscanf(line, "process %u %u %n", &id, &interval, &n) == 2 && n > 0)
        {
            line[strcspn(line, "\r\n")] = 0;
            proc = add_process(keepIds ? id : 0, line + n);
            proc->interval = interval;
            mod = NULL;
            if (firstProc && !*firstProc)
                *firstProc = proc;
            count++;
        }
        else if (sscanf(line, "module %u %u %u %d %n", &id, &procId, &groupId, &enabled, &n) == 4 && n > 0)
        {
            char *type = line + n, *name = strchr(type, '|'), *display;
            if (!name || !(display = strchr(name + 1, '|')))
                continue;
            *name++ = 0;
            *display++ = 0;
            display[strcspn(display, "\r\n")] = 0;
            unsigned newGroup = map_id(map, mapped, groupId);
            unsigned owner = proc ? proc->id : intoProcId;
            mod = add_module(keepIds ? id : 0, owner, type, name);
            copy_str(mod->displayName, display, STR_LEN);
            mod->enabled = enabled;
            mod->groupId = keepIds ? groupId : newGroup;
            if (mapped < 4096)
            {
                map[0][mapped] = id;
                map[1][mapped++] = mod->id;
            }
            if (firstModule && !*firstModule)
                *firstModule = mod;
            count++;
        }
        else if (strncmp(line, "value ", 6) == 0)
        {
            char list = line[6];
            if (mod)
                read_value(line, list == 'P' ? &mod->params : list == 'I' ? &mod->inputs : list == 'U' ? &mod->uiParams : list == 'L' ? &mod->links : &mod->binary);
            else if (proc)
                read_value(line, list == 'I' ? &proc->inputs : &proc->uiParams);
            else
                read_value(line, list == 'G' ? &g.settings : &g.uiParams);
        }
    }
    for (unsigned i = 0; i < mapped; i++) /* the parameters read are the module's defaults */
    {
        Module *m = find_module(map[1][i]);
        Value **end = &m->defaults;
        copy_values(&end, m->params);
    }
    free(line);
    for (unsigned i = 0; i < mapped && !keepIds; i++)
        map_links(find_module(map[1][i]), map, mapped);
    return count;
}
