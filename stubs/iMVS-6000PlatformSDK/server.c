/*
 * Part of the stand-in for the platform's server SDK library: FTP to the platform's machine, files between the
 * Windows client and the platform machine, the platform's login password, log settings, the last error and
 * versions. No network: the platform machine's files are the local folder named by the environment variable
 * IMVS_FTP_DIR (default imvs-ftp in $TMPDIR or /tmp); a remote path is taken below it. The FTP calls answer
 * true or false and record their error for IMVS_GetLastError, per thread. A remote listing (IMVS_FtpRemoteList)
 * is one line per entry, "<size> <yyyy-mm-dd hh:mm:ss> <name>", only "<name>" when asked; a folder's name ends
 * with '/'. The login password is kept in memory only, apart from solutions.
 */
#include <dirent.h>
#include <errno.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "platform.h"

#define PATH_LEN 1024
#define CHECK_HANDLE(h) if (!find_handle(h)) return IMVS_EC_HANDLE
/* Locks and finds module id as m; an unknown id fails. */
#define MODULE(h, id) CHECK_HANDLE(h); lock(); Module *m = find_module(id); if (!m) { unlock(); return IMVS_EC_NOT_FOUND; }
/* For the FTP calls: a known handle, and the local path of remote as path. */
#define FTP_PATH(h, remote, path) char path[PATH_LEN]; if (!find_handle(h)) return done(IMVS_EC_HANDLE); remote_path(path, remote)

/* FTP_REMOTE_FILE_LIST_INFO; FTP_REMOTE_FILE_INFO is empty in the SDK, so only the count is given. */
typedef struct { int FileNum; void *FTPFileInfos; } FileList;

API const char *IMVS_PF_GetErrorMsg(unsigned code);

static __thread int lastError;
static char serverPassword[STR_LEN];

/* Records a failed FTP call's error for this thread; true when ret is IMVS_EC_OK. */
static int done(int ret)
{
    if (ret != IMVS_EC_OK)
        lastError = ret;
    return ret == IMVS_EC_OK;
}

static int file_error(void)
{
    return errno == ENOENT || errno == ENOTDIR ? IMVS_EC_NOT_FOUND : IMVS_EC_FILE;
}

static void remote_path(char *out, const char *remote)
{
    const char *root = getenv("IMVS_FTP_DIR"), *tmp = getenv("TMPDIR");
    if (root && *root)
        snprintf(out, PATH_LEN, "%s/%s", root, remote ? remote : "");
    else
        snprintf(out, PATH_LEN, "%s/imvs-ftp/%s", tmp && *tmp ? tmp : "/tmp", remote ? remote : "");
}

/* The platform machine's copy of a module's binary parameter: modules/<id>/<name> in the FTP folder. */
static void module_file(char *path, unsigned id, const char *name)
{
    char remote[PATH_LEN];
    snprintf(remote, sizeof remote, "modules/%u/%s", id, name);
    remote_path(path, remote);
}

/* Makes folder path and its parents. */
static int make_dirs(const char *path)
{
    char part[PATH_LEN];
    copy_str(part, path, sizeof part);
    for (char *p = part + 1; *p; p++)
        if (*p == '/')
        {
            *p = 0;
            mkdir(part, 0777);
            *p = '/';
        }
    return mkdir(part, 0777) == 0 || errno == EEXIST ? IMVS_EC_OK : file_error();
}

/* Makes the folder that holds file path. */
static int make_parent(const char *path)
{
    char dir[PATH_LEN];
    copy_str(dir, path, sizeof dir);
    char *slash = strrchr(dir, '/');
    if (slash && slash != dir)
        *slash = 0;
    return make_dirs(dir);
}

static int write_file(const char *path, const void *data, size_t len)
{
    FILE *f = fopen(path, "wb");
    if (!f)
        return file_error();
    size_t n = fwrite(data, 1, len, f);
    return fclose(f) == 0 && n == len ? IMVS_EC_OK : IMVS_EC_FILE;
}

/* Copies file from to to; an existing file is replaced only when cover is set. */
static int copy_file(const char *from, const char *to, int cover)
{
    char buf[1 << 16];
    size_t n;
    if (!cover && access(to, F_OK) == 0)
        return IMVS_EC_FILE;
    FILE *in = fopen(from, "rb"), *out;
    if (!in)
        return file_error();
    if (!(out = fopen(to, "wb")))
    {
        fclose(in);
        return file_error();
    }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        fwrite(buf, 1, n, out);
    fclose(in);
    return fclose(out) == 0 ? IMVS_EC_OK : IMVS_EC_FILE;
}

/* Copies what folder from holds into folder to, made when missing. */
static int copy_dir(const char *from, const char *to, int cover)
{
    char src[PATH_LEN], dst[PATH_LEN];
    struct stat st;
    DIR *d = opendir(from);
    if (!d)
        return file_error();
    int ret = make_dirs(to);
    for (struct dirent *e; ret == IMVS_EC_OK && (e = readdir(d));)
    {
        if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0)
            continue;
        snprintf(src, sizeof src, "%s/%s", from, e->d_name);
        snprintf(dst, sizeof dst, "%s/%s", to, e->d_name);
        ret = stat(src, &st) != 0 ? file_error() : S_ISDIR(st.st_mode) ? copy_dir(src, dst, cover) : copy_file(src, dst, cover);
    }
    closedir(d);
    return ret;
}

/* The listing of folder dir in one malloc'ed text of *len bytes, with its entry count; NULL when dir can't
   be read. */
static char *list_dir(const char *dir, int onlyName, int *count, size_t *len)
{
    char path[PATH_LEN], when[32], *text = NULL;
    struct stat st;
    DIR *d = opendir(dir);
    if (!d)
        return NULL;
    FILE *f = open_memstream(&text, len);
    *count = 0;
    for (struct dirent *e; (e = readdir(d));)
    {
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        if (strcmp(e->d_name, ".") == 0 || strcmp(e->d_name, "..") == 0 || stat(path, &st) != 0)
            continue;
        const char *slash = S_ISDIR(st.st_mode) ? "/" : "";
        strftime(when, sizeof when, "%Y-%m-%d %H:%M:%S", localtime(&st.st_mtime));
        if (onlyName)
            fprintf(f, "%s%s\n", e->d_name, slash);
        else
            fprintf(f, "%lld %s %s%s\n", (long long)st.st_size, when, e->d_name, slash);
        (*count)++;
    }
    closedir(d);
    fclose(f);
    return text;
}

/* ---- FTP: the platform machine's files ---- */

/* No network: the host, port and login are not used; the folder is made when missing. */
API int IMVS_FtpInit(void *h, const char *host, unsigned port, const char *login, const char *password)
{
    FTP_PATH(h, "", path);
    return done(make_dirs(path));
}

API int IMVS_FtpUploadFile(void *h, const char *local, const char *remote, int createDir, int cover)
{
    FTP_PATH(h, remote, path);
    int ret = createDir ? make_parent(path) : IMVS_EC_OK;
    return done(ret == IMVS_EC_OK ? copy_file(local, path, cover) : ret);
}

API int IMVS_FtpUploadDir(void *h, const char *local, const char *remote, int cover)
{
    FTP_PATH(h, remote, path);
    return done(copy_dir(local, path, cover));
}

API int IMVS_FtpDownloadFile(void *h, const char *local, const char *remote, int cover)
{
    FTP_PATH(h, remote, path);
    return done(copy_file(path, local, cover));
}

API int IMVS_FtpDownloadDir(void *h, const char *local, const char *remote, int cover)
{
    FTP_PATH(h, remote, path);
    return done(copy_dir(path, local, cover));
}

/* Whether the remote file or folder is there; a name ending with '/' is only a folder's. */
API int IMVS_FtpCheckFileName(void *h, const char *remote)
{
    struct stat st;
    FTP_PATH(h, remote, path);
    return done(stat(path, &st) == 0 ? IMVS_EC_OK : file_error());
}

API int IMVS_FtpCreateDir(void *h, const char *remote)
{
    FTP_PATH(h, remote, path);
    return done(make_dirs(path));
}

API int IMVS_FtpRemoveFile(void *h, const char *remote)
{
    FTP_PATH(h, remote, path);
    return done(unlink(path) == 0 ? IMVS_EC_OK : file_error());
}

/* Only an empty folder is removed. */
API int IMVS_FtpRemoveDir(void *h, const char *remote)
{
    FTP_PATH(h, remote, path);
    return done(rmdir(path) == 0 ? IMVS_EC_OK : file_error());
}

API int IMVS_FtpRename(void *h, const char *oldName, const char *newName)
{
    char to[PATH_LEN];
    FTP_PATH(h, oldName, path);
    remote_path(to, newName);
    return done(rename(path, to) == 0 ? IMVS_EC_OK : file_error());
}

/* Without data, *len is set to the listing's size; with data, the listing is copied when *len holds it. */
API int IMVS_FtpRemoteList(void *h, const char *remote, int *len, char *data, int onlyName)
{
    size_t n;
    int count, ret = IMVS_EC_OK;
    FTP_PATH(h, remote, path);
    char *text = list_dir(path, onlyName, &count, &n);
    if (!text)
        return done(file_error());
    if (data && *len < (int)n)
        ret = IMVS_EC_BUFFER_SMALL;
    else if (data)
        memcpy(data, text, n);
    *len = (int)n;
    free(text);
    return done(ret);
}

/* Gives the entry count; fails with it while FTPFileInfos can't hold FileNum of them. */
API int IMVS_FtpRemoteFileList(void *h, const char *remote, FileList *info, int onlyName)
{
    size_t n;
    int count;
    FTP_PATH(h, remote, path);
    char *text = list_dir(path, onlyName, &count, &n);
    if (!text)
        return done(file_error());
    free(text);
    int ret = count > 0 && (!info->FTPFileInfos || info->FileNum < count) ? IMVS_EC_BUFFER_SMALL : IMVS_EC_OK;
    info->FileNum = count;
    return done(ret);
}

API const char *IMVS_GetLastError(void)
{
    /* The text stays the library's; the caller only reads it. */
    return IMVS_PF_GetErrorMsg((unsigned)lastError);
}

/* ---- files between the Windows client and the platform machine ---- */

/* With *len 0, input is an IMVS_SET_BINARY_DATA_INFO: its bytes become the module's binary parameter name and
   are written to the platform machine's copy (module_file); *len is set to the size of that path with its NUL.
   With *len set, the path is copied to data (the input is not read again). */
API int IMVS_SetFilePathFromWindows(void *h, void *input, const char *name, unsigned id, char *data, int *len)
{
    char path[PATH_LEN];
    MODULE(h, id);
    module_file(path, id, name);
    int ret = IMVS_EC_OK, n = (int)strlen(path) + 1;
    if (*len == 0)
    {
        SetBinary *in = input;
        value_set(&m->binary, name, V_BYTES, in->pBinaryData, in->nBinaryLenth, 1);
        set_modified();
        ret = make_parent(path);
        if (ret == IMVS_EC_OK)
            ret = write_file(path, in->pBinaryData, in->nBinaryLenth);
    }
    else if (!value_find(m->binary, name))
        ret = IMVS_EC_NOT_FOUND;
    else if (*len < n)
        ret = IMVS_EC_BUFFER_SMALL;
    else
        memcpy(data, path, n);
    if (ret == IMVS_EC_OK || ret == IMVS_EC_BUFFER_SMALL)
        *len = n;
    unlock();
    return ret;
}

/* Writes the module's binary parameter name to the file name in folder dir and copies that path to tempPath
   (STR_LEN bytes); deleteTemp removes the platform machine's copy written by IMVS_SetFilePathFromWindows. */
API int IMVS_GenerateFileToWindows(void *h, const char *dir, const char *name, unsigned id, char *tempPath, int deleteTemp)
{
    char local[PATH_LEN], path[PATH_LEN];
    MODULE(h, id);
    Value *v = value_find(m->binary, name);
    snprintf(local, sizeof local, "%s/%s", dir, name);
    int ret = v ? write_file(local, v->data, v->len) : IMVS_EC_NOT_FOUND;
    unlock();
    if (ret == IMVS_EC_OK && tempPath)
        copy_str(tempPath, local, STR_LEN);
    if (ret == IMVS_EC_OK && deleteTemp)
    {
        module_file(path, id, name);
        unlink(path);
    }
    return ret;
}

/* The front-end program can't be had: the address is recorded as setting FrontendAddress. */
API int IMVS_StartupVmFrontendWindowOnLinux(const char *address)
{
    lock();
    value_set(&g.settings, "FrontendAddress", V_STRING, address ? address : "", address ? strlen(address) + 1 : 1, 1);
    unlock();
    return IMVS_EC_OK;
}

/* ---- the platform's login password ---- */

/* IMVS_EC_OK when no password is set, IMVS_EC_PASSWORD when one is (the platform waits for it). */
API int IMVS_CheckServerPasswordStatus(const char *ip, unsigned port, unsigned *waitingTime)
{
    lock();
    int ret = serverPassword[0] ? IMVS_EC_PASSWORD : IMVS_EC_OK;
    unlock();
    return ret;
}

/* Only while none is set. */
API int IMVS_SetServerPassword(const char *ip, unsigned port, const char *password)
{
    lock();
    int ret = serverPassword[0] ? IMVS_EC_PASSWORD : IMVS_EC_OK;
    if (ret == IMVS_EC_OK)
        copy_str(serverPassword, password, STR_LEN);
    unlock();
    return ret;
}

/* A password must be set and oldPassword match it. */
API int IMVS_ModifyServerPassword(const char *oldPassword, const char *newPassword)
{
    lock();
    int ret = serverPassword[0] && strcmp(serverPassword, oldPassword ? oldPassword : "") == 0 ? IMVS_EC_OK : IMVS_EC_PASSWORD;
    if (ret == IMVS_EC_OK)
        copy_str(serverPassword, newPassword, STR_LEN);
    unlock();
    return ret;
}

/* ---- logs and versions ---- */

/* Recorded as settings LogLevel and LogOpen; the stand-in writes no log. */
API int IMVS_SetLogConfig(void *h, int level, int open)
{
    CHECK_HANDLE(h);
    lock();
    setting_set("LogLevel", (unsigned)level);
    setting_set("LogOpen", open != 0);
    unlock();
    return IMVS_EC_OK;
}

/* IMVS_ALGORITHM_VERSION_INFO is empty in the SDK: there is nothing to fill in. */
API int IMVS_GetAlgorithmVersion(void *versions)
{
    return IMVS_EC_OK;
}

/* Recorded as setting VersionUpgradeFlag; the stand-in has no version files to load. */
API int IMVS_VersionUpgradeFlag(void *h, int toolFlag)
{
    CHECK_HANDLE(h);
    lock();
    setting_set("VersionUpgradeFlag", toolFlag != 0);
    unlock();
    return IMVS_EC_OK;
}
