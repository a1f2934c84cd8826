/*
 * Stand-in for the WinINet calls that Artemis.FTPClass makes (wininet.dll is a Windows DLL that
 * can't be had here). Only these functions, with the signatures and return values FTPClass uses:
 * InternetOpen, InternetConnect, FtpGetFile, FtpPutFile, FtpDeleteFile, FtpCreateDirectory,
 * FtpRemoveDirectory, InternetCloseHandle. The FTP work is done for real by libcurl.
 * Built by tests/run.sh: gcc -shared -fPIC -o libwininet.so wininet.c -lcurl
 * Mono finds it for DllImport("wininet.dll") through the dllmap in Artemis.dll.config.
 */
#include <curl/curl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* A session (host NULL) or a connection made in the session parent. */
typedef struct connection {
    struct connection *next, *parent;
    char *host, *user, *pass;
    unsigned port;
} connection;

/* The open handles. As in WinINet, a closed handle (and a connection of a closed session) is
   gone, and a later call on it fails. */
static connection *handles;

static void *open_handle(connection *h)
{
    h->next = handles;
    handles = h;
    return h;
}

static connection *find(void *h)
{
    for (connection *c = handles; c; c = c->next)
        if (c == h) return c;
    return NULL;
}

/* The connection behind an open connection handle, NULL for anything else. */
static connection *connection_of(void *h)
{
    connection *c = find(h);
    return c && c->host ? c : NULL;
}

static char *dup_or_empty(const char *s) { return strdup(s ? s : ""); }

/* ftp://host:port/ followed by the remote path with each segment escaped. */
static char *make_url(CURL *curl, connection *c, const char *path)
{
    size_t size = strlen(c->host) + 32 + (path ? strlen(path) * 3 : 0);
    char *url = malloc(size);
    snprintf(url, size, "ftp://%s:%u/", c->host, c->port);
    if (path) {
        char *copy = strdup(path), *save = NULL;
        int first = 1;
        for (char *seg = strtok_r(copy, "/", &save); seg; seg = strtok_r(NULL, "/", &save)) {
            char *esc = curl_easy_escape(curl, seg, 0);
            if (!first) strcat(url, "/");
            strcat(url, esc);
            curl_free(esc);
            first = 0;
        }
        free(copy);
    }
    return url;
}

static CURL *start(connection *c, const char *path)
{
    CURL *curl = curl_easy_init();
    if (!curl) return NULL;
    char *url = make_url(curl, c, path);
    curl_easy_setopt(curl, CURLOPT_URL, url);
    free(url);
    curl_easy_setopt(curl, CURLOPT_USERNAME, c->user);
    curl_easy_setopt(curl, CURLOPT_PASSWORD, c->pass);
    curl_easy_setopt(curl, CURLOPT_CONNECTTIMEOUT, 10L);
    return curl;
}

static int finish(CURL *curl)
{
    CURLcode rc = curl_easy_perform(curl);
    curl_easy_cleanup(curl);
    return rc == CURLE_OK;
}

/* One FTP command such as "DELE name", sent after login. */
static int command(void *conn, const char *verb, const char *arg)
{
    connection *c = connection_of(conn);
    if (!c) return 0;
    CURL *curl = start(c, NULL);
    if (!curl) return 0;
    size_t size = strlen(verb) + strlen(arg) + 2;
    char *line = malloc(size);
    snprintf(line, size, "%s %s", verb, arg);
    struct curl_slist *quote = curl_slist_append(NULL, line);
    curl_easy_setopt(curl, CURLOPT_QUOTE, quote);
    curl_easy_setopt(curl, CURLOPT_NOBODY, 1L);
    int ok = finish(curl);
    curl_slist_free_all(quote);
    free(line);
    return ok;
}

void *InternetOpen(const char *agent, int access, const char *proxy, const char *bypass, int flags)
{
    curl_global_init(CURL_GLOBAL_DEFAULT);
    return open_handle(calloc(1, sizeof(connection)));
}

/* Logs in once to check the server and the credentials: NULL when that fails. */
void *InternetConnect(void *session, const char *server, unsigned port, const char *user,
                      const char *password, unsigned service, unsigned flags, unsigned context)
{
    connection *s = find(session);
    if (!s || s->host || !server) return NULL;
    connection *c = calloc(1, sizeof(connection));
    c->parent = session;
    c->host = dup_or_empty(server);
    c->user = dup_or_empty(user);
    c->pass = dup_or_empty(password);
    c->port = port ? port : 21;
    CURL *curl = start(c, NULL);
    curl_easy_setopt(curl, CURLOPT_NOBODY, 1L);
    if (!finish(curl)) {
        free(c->host); free(c->user); free(c->pass); free(c);
        return NULL;
    }
    return open_handle(c);
}

int FtpGetFile(void *conn, const char *remote, const char *local, int failIfExists,
               int attributes, int flags, int context)
{
    connection *c = connection_of(conn);
    if (!c) return 0;
    if (failIfExists && access(local, F_OK) == 0) return 0;
    char *part = malloc(strlen(local) + 6);
    sprintf(part, "%s.part", local);
    FILE *f = fopen(part, "wb");
    if (!f) { free(part); return 0; }
    CURL *curl = start(c, remote);
    curl_easy_setopt(curl, CURLOPT_WRITEDATA, f);
    curl_easy_setopt(curl, CURLOPT_TRANSFERTEXT, (flags & 3) == 1 ? 1L : 0L);
    int ok = finish(curl);
    fclose(f);
    ok = ok && rename(part, local) == 0;
    if (!ok) remove(part);
    free(part);
    return ok;
}

int FtpPutFile(void *conn, const char *local, const char *remote, int flags, int context)
{
    connection *c = connection_of(conn);
    if (!c) return 0;
    FILE *f = fopen(local, "rb");
    if (!f) return 0;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    CURL *curl = start(c, remote);
    curl_easy_setopt(curl, CURLOPT_UPLOAD, 1L);
    curl_easy_setopt(curl, CURLOPT_READDATA, f);
    curl_easy_setopt(curl, CURLOPT_INFILESIZE_LARGE, (curl_off_t)size);
    curl_easy_setopt(curl, CURLOPT_TRANSFERTEXT, (flags & 3) == 1 ? 1L : 0L);
    int ok = finish(curl);
    fclose(f);
    return ok;
}

int FtpDeleteFile(void *conn, const char *name) { return command(conn, "DELE", name); }

int FtpCreateDirectory(void *conn, const char *path) { return command(conn, "MKD", path); }

int FtpRemoveDirectory(void *conn, const char *path) { return command(conn, "RMD", path); }

/* Frees the handle and, for a session, the connections made in it. */
int InternetCloseHandle(void *handle)
{
    int found = 0;
    for (connection **p = &handles; *p;) {
        connection *c = *p;
        if (c == handle || (handle && c->parent == handle)) {
            found |= c == handle;
            *p = c->next;
            free(c->host); free(c->user); free(c->pass); free(c);
        } else {
            p = &c->next;
        }
    }
    return found;
}
