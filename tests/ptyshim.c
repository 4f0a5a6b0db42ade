/* Test helper, preloaded (LD_PRELOAD) into the Mono test run by .ci/test. A pseudo-terminal has no
   modem lines, so the DTR/RTS ioctls Mono's SerialPort makes when it opens a port fail there with
   ENOTTY; this lets those calls succeed so DeviceTests can open one end of a socat pair. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY && (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET) *(int *)arg = 0;
        return 0;
    }
    return r;
}
