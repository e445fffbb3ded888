/*
 * Stand-in for the native WISPr library ixdelin.dll that the RalroNex plug-in (028) calls through
 * SelritecInterop, for running it under Mono on Linux. It does the WISPr exchange itself over plain
 * HTTP/1.0: CanAccessInternet fetches the test page and reports the portal's LoginURL (code 0) or
 * free access (code 1); LoginWispr posts UserName and Password to the login URL and reads the
 * portal's ResponseCode (50: logged in, code 0 with its LogoffURL; 100: refused, code -1);
 * LogoutWispr fetches the log-off URL (ResponseCode 150: code 0). Each page is first offered to the
 * navigation callback, which may stop the exchange. Results are the <result> XML the plug-in reads,
 * allocated with malloc (Mono frees returned strings with free). The session hash is not used.
 * Built by 028's project into libixdelin.so, mapped from ixdelin.dll by the plug-in's dllmap.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <netdb.h>
#include <sys/socket.h>

enum { NONE = 0, ALREADY_CONNECTED = 1, LOGIN = -1, HTTP_REQUEST = -3, UNEXPECTED_RESP_CODE = -15, LOGOFF_URL_MISSING = -16 };

typedef int (*navigation_callback)(const char *url);
static navigation_callback navigation;

void SetWisprNavigationCallback(navigation_callback fn)
{
    navigation = fn;
}

/* Sends one request to an http:// URL and returns the body of the answer (malloc'd), or NULL. */
static char *http(const char *url, const char *body)
{
    char host[256], port[8] = "80", request[4096];
    const char *path, *colon;
    struct addrinfo hints = { 0 }, *address;
    size_t size = 0, capacity = 4096;
    char *answer, *content;
    ssize_t got;
    int s;

    if (strncmp(url, "http://", 7) != 0) return NULL;
    url += 7;
    path = strchr(url, '/');
    if (!path) path = url + strlen(url);
    colon = memchr(url, ':', path - url);
    if ((colon ? colon : path) - url >= (long)sizeof host) return NULL;
    snprintf(host, sizeof host, "%.*s", (int)((colon ? colon : path) - url), url);
    if (colon) snprintf(port, sizeof port, "%.*s", (int)(path - colon - 1), colon + 1);
    if (!*path) path = "/";

    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &address) != 0) return NULL;
    s = socket(address->ai_family, SOCK_STREAM, 0);
    if (s < 0 || connect(s, address->ai_addr, address->ai_addrlen) != 0) {
        if (s >= 0) close(s);
        freeaddrinfo(address);
        return NULL;
    }
    freeaddrinfo(address);

    if (body)
        snprintf(request, sizeof request, "POST %s HTTP/1.0\r\nHost: %s:%s\r\nContent-Type: application/x-www-form-urlencoded\r\n"
                 "Content-Length: %zu\r\n\r\n%s", path, host, port, strlen(body), body);
    else
        snprintf(request, sizeof request, "GET %s HTTP/1.0\r\nHost: %s:%s\r\n\r\n", path, host, port);
    if (send(s, request, strlen(request), 0) < 0) { close(s); return NULL; }

    answer = malloc(capacity);
    while (answer && (got = recv(s, answer + size, capacity - size - 1, 0)) > 0) {
        size += got;
        if (capacity - size < 2) answer = realloc(answer, capacity *= 2);
    }
    close(s);
    if (!answer) return NULL;
    answer[size] = 0;
    content = strstr(answer, "\r\n\r\n");
    if (strncmp(answer, "HTTP/1.", 7) != 0 || strncmp(answer + 8, " 200", 4) != 0 || !content) { free(answer); return NULL; }
    memmove(answer, content + 4, strlen(content + 4) + 1);
    return answer;
}

/* Value of <tag>value</tag> in a page, as a malloc'd string ("" when absent). */
static char *element(const char *page, const char *tag)
{
    char open[64], close[64];
    const char *begin, *end;
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    begin = page ? strstr(page, open) : NULL;
    end = begin ? strstr(begin, close) : NULL;
    if (!end) return strdup("");
    begin += strlen(open);
    return strndup(begin, end - begin);
}

/* Appends text to out, escaped for XML. */
static void escape(char *out, size_t size, const char *text)
{
    size_t n = strlen(out);
    for (; *text && n + 6 < size; text++) {
        const char *entity = *text == '&' ? "&amp;" : *text == '<' ? "&lt;" : *text == '>' ? "&gt;" : NULL;
        if (entity) { strcpy(out + n, entity); n += strlen(entity); }
        else out[n++] = *text;
    }
    out[n] = 0;
}

static char *result(int code, const char *page, const char *log_off_url, const char *login_url)
{
    char xml[4096], *wispr = element(page, "ResponseCode");
    snprintf(xml, sizeof xml, "<result><logOffUrl>");
    escape(xml, sizeof xml, log_off_url ? log_off_url : "");
    snprintf(xml + strlen(xml), sizeof xml - strlen(xml), "</logOffUrl><returnCode>%d</returnCode><WISPrCode>%d</WISPrCode><loginUrl>",
             code, atoi(wispr));
    escape(xml, sizeof xml, login_url ? login_url : "");
    strncat(xml, "</loginUrl></result>", sizeof xml - strlen(xml) - 1);
    free(wispr);
    return strdup(xml);
}

/* Fetches a page once the navigation callback allows it. */
static char *navigate(const char *url, const char *body)
{
    /* No address (no portal page was read): no request, and nothing offered to the callback. */
    if (!url || !*url) return NULL;
    if (navigation && !navigation(url)) return NULL;
    return http(url, body);
}

/* Form encoding of one value (RFC 3986 unreserved characters kept). */
static void form_value(char *out, size_t size, const char *text)
{
    size_t n = strlen(out);
    for (; *text && n + 4 < size; text++) {
        unsigned char c = (unsigned char)*text;
        if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || strchr("-._~", c)) out[n++] = c;
        else n += sprintf(out + n, "%%%02X", c);
    }
    out[n] = 0;
}

char *CanAccessInternet(const char *hash, const char *url)
{
    char *page = navigate(url, NULL), *login_url, *answer;
    (void)hash;
    if (!page) return result(HTTP_REQUEST, NULL, NULL, NULL);
    login_url = element(page, "LoginURL");
    answer = result(*login_url ? NONE : ALREADY_CONNECTED, page, NULL, login_url);
    free(login_url);
    free(page);
    return answer;
}

char *LoginWispr(const char *hash, const char *url, const char *username, const char *password)
{
    char form[2048] = "UserName=", *page, *code, *log_off_url, *answer;
    (void)hash;
    form_value(form, sizeof form, username ? username : "");
    strncat(form, "&Password=", sizeof form - strlen(form) - 1);
    form_value(form, sizeof form, password ? password : "");
    page = navigate(url, form);
    if (!page) return result(HTTP_REQUEST, NULL, NULL, NULL);
    code = element(page, "ResponseCode");
    log_off_url = element(page, "LogoffURL");
    answer = result(strcmp(code, "50") == 0 ? NONE : strcmp(code, "100") == 0 ? LOGIN : UNEXPECTED_RESP_CODE, page, log_off_url, NULL);
    free(code);
    free(log_off_url);
    free(page);
    return answer;
}

char *LogoutWispr(const char *hash, const char *log_off_url)
{
    char *page, *code, *answer;
    (void)hash;
    if (!log_off_url || !*log_off_url) return result(LOGOFF_URL_MISSING, NULL, NULL, NULL);
    page = navigate(log_off_url, NULL);
    if (!page) return result(HTTP_REQUEST, NULL, NULL, NULL);
    code = element(page, "ResponseCode");
    answer = result(strcmp(code, "150") == 0 ? NONE : UNEXPECTED_RESP_CODE, page, NULL, NULL);
    free(code);
    free(page);
    return answer;
}
