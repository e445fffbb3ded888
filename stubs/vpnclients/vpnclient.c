/*
 * Stand-in for the VPN client programs that the VPN plug-ins launch (the Cisco, Juniper and Junos
 * clients, FortiClient.exe, FortiSSLVPNclient.exe). One program, built under each of those names.
 *
 * Each run appends its arguments, one line, to "<program>.args" beside the program.
 * - "connect ..." brings the tunnel up: the program writes its pid to "<program>.pid" and stays up
 *   until it is killed, unless VPNSTUB_EXIT is set, in which case it exits with that code.
 * - "disconnect ..." ends the running "connect" (from the pid file), then exits.
 * - anything else exits at once.
 * The exit code is VPNSTUB_EXIT when set, 0 otherwise.
 */
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <limits.h>

static char self[PATH_MAX];

static void sibling(char *out, const char *suffix)
{
    snprintf(out, PATH_MAX, "%s.%s", self, suffix);
}

int main(int argc, char **argv)
{
    char path[PATH_MAX];
    ssize_t length = readlink("/proc/self/exe", self, sizeof(self) - 1);
    self[length > 0 ? length : 0] = '\0';

    sibling(path, "args");
    FILE *log = fopen(path, "a");
    if (log != NULL) {
        for (int i = 1; i < argc; i++) {
            fprintf(log, i == 1 ? "%s" : " %s", argv[i]);
        }
        fputc('\n', log);
        fclose(log);
    }

    const char *code = getenv("VPNSTUB_EXIT");
    int exitCode = code != NULL ? atoi(code) : 0;
    const char *command = argc > 1 ? argv[1] : "";

    sibling(path, "pid");
    if (strcmp(command, "connect") == 0 && code == NULL) {
        FILE *pid = fopen(path, "w");
        if (pid != NULL) {
            fprintf(pid, "%d\n", (int)getpid());
            fclose(pid);
        }
        for (;;) {
            pause();
        }
    }
    if (strcmp(command, "disconnect") == 0) {
        FILE *pid = fopen(path, "r");
        int running = 0;
        if (pid != NULL) {
            if (fscanf(pid, "%d", &running) == 1 && running > 0) {
                kill((pid_t)running, SIGTERM);
            }
            fclose(pid);
            unlink(path);
        }
    }
    return exitCode;
}
