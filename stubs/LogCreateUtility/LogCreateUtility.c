/* Stand-in for the vendor's native LogCreateUtility.dll, which can't be had here.
 * LogCreateProcess writes the record as given, without the vendor's encryption;
 * UploadLogs posts each file of the folder to the collector with libcurl. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <dirent.h>
#include <unistd.h>
#include <curl/curl.h>

/* Writes length bytes of log into a new, uniquely named file in folder; 0 when written. */
int LogCreateProcess(const unsigned char *log, int length, const char *folder)
{
    char path[4096];
    int fd, written;

    if (length <= 0)
        return 1;
    snprintf(path, sizeof path, "%s/logXXXXXX", folder);
    fd = mkstemp(path);
    if (fd < 0)
        return 2;
    written = write(fd, log, length);
    if (close(fd) != 0 || written != length) {
        unlink(path);
        return 3;
    }
    return 0;
}

struct answer { unsigned char *buf; int size; int used; };

/* Keeps what the server answers, at most size-1 bytes, NUL-ended. */
static size_t keep_answer(char *data, size_t n, size_t count, void *p)
{
    struct answer *a = p;
    size_t len = n * count, room = a->size > a->used ? a->size - 1 - a->used : 0;

    if (len < room)
        room = len;
    memcpy(a->buf + a->used, data, room);
    a->used += room;
    if (a->size > 0)
        a->buf[a->used] = 0;
    return len;
}

/* POSTs each file of folder to url and deletes the ones the server accepted (HTTP 2xx);
 * 0 when every file was accepted. */
int UploadLogs(const char *folder, const char *url, unsigned char *response, int size)
{
    struct answer a = { response, size, 0 };
    struct dirent *e;
    DIR *dir = opendir(folder);
    CURL *curl = curl_easy_init();
    int failed = 0;

    if (size > 0)
        response[0] = 0;
    if (!dir || !curl) {
        if (dir)
            closedir(dir);
        curl_easy_cleanup(curl);
        return 1;
    }
    curl_easy_setopt(curl, CURLOPT_URL, url);
    curl_easy_setopt(curl, CURLOPT_WRITEFUNCTION, keep_answer);
    curl_easy_setopt(curl, CURLOPT_WRITEDATA, &a);
    while ((e = readdir(dir)) != NULL) {
        char path[4096];
        char *body;
        long len, code = 0;
        FILE *f;

        if (e->d_name[0] == '.')
            continue;
        snprintf(path, sizeof path, "%s/%s", folder, e->d_name);
        f = fopen(path, "rb");
        if (!f || fseek(f, 0, SEEK_END) != 0 || (len = ftell(f)) < 0 || !(body = malloc(len + 1))) {
            if (f)
                fclose(f);
            failed = 1;
            continue;
        }
        rewind(f);
        len = fread(body, 1, len, f);
        fclose(f);
        curl_easy_setopt(curl, CURLOPT_POSTFIELDS, body);
        curl_easy_setopt(curl, CURLOPT_POSTFIELDSIZE, len);
        if (curl_easy_perform(curl) == CURLE_OK
            && curl_easy_getinfo(curl, CURLINFO_RESPONSE_CODE, &code) == CURLE_OK && code / 100 == 2)
            unlink(path);
        else
            failed = 1;
        free(body);
    }
    closedir(dir);
    curl_easy_cleanup(curl);
    return failed;
}
