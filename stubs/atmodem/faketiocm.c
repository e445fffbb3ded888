/*
 * Stand-in for the modem-line control of a serial port, loaded with LD_PRELOAD: a pseudo-terminal
 * has no modem lines, so Linux refuses TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC on it, and Mono's
 * SerialPort.Open() fails ("Inappropriate ioctl for device"). Where the real call fails, these
 * requests succeed here, and TIOCMGET reports the lines of a modem that is ready (DSR, CTS, CD).
 * Every other request, and every request that the real call accepts, is left to the C library.
 * Built by the test project with gcc: gcc -shared -fPIC -o libfaketiocm.so faketiocm.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return result;
}
