/*
 * LD_PRELOAD shim for the simulated touch controller: a pseudo-terminal has no modem-control
 * lines, and Mono's SerialPort.Open fails when the kernel refuses its TIOCM* ioctls ("Inappropriate
 * ioctl for device"). This lets TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC succeed where the real
 * call fails, TIOCMGET reading 0; every other call goes through unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	va_start(ap, request);
	void *arg = va_arg(ap, void *);
	va_end(ap);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int saved = errno;
	int result = real_ioctl(fd, request, arg);
	if (result == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS ||
			     request == TIOCMBIC)) {
		if (request == TIOCMGET && arg)
			*(int *)arg = 0;
		errno = saved;
		result = 0;
	}
	return result;
}
