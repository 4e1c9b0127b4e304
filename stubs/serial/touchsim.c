/*
 * Simulated touch controller on a serial line, a stand-in for the hardware that the library's
 * port probe talks to. It opens a pseudo-terminal, links the slave at LINK (a name that Mono's
 * SerialPort.GetPortNames lists, such as /dev/ttyUSB...), prints "ready" and answers the
 * detection command of the KIND of controller it plays:
 *
 *     tsc      55             -> 06
 *     tsc52    2E             -> 12
 *     dus, duv, dux, mtr, mtr2000 (Unitech)
 *              02 4C 02 04 00 -> 02 4C n 04, then n-1 bytes of model text
 *     mee      02 A5 01 26    -> 02 A5 n, then the n bytes of the controller name
 *
 * It answers only while the line is set to its own baud rate (9600 for tsc and tsc52, 38400 for
 * mee, 57600 for the Unitech kinds, or BAUD), read back from the slave's termios, and gives
 * nothing for bytes it does not know. It stops after SECONDS (60 by default), when the process
 * that started it ends, or on SIGTERM, and removes LINK.
 *
 * usage: touchsim LINK KIND [BAUD] [SECONDS]
 */
#include <errno.h>
#include <poll.h>
#include <pty.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

struct kind {
	const char *name;
	int baud;
	const char *text; /* model text (Unitech) or controller name (mee); NULL for tsc, tsc52 */
	unsigned char command[5];
	size_t command_len;
	unsigned char answer;
};

static const struct kind kinds[] = {
	{ "tsc", 9600, NULL, { 0x55 }, 1, 0x06 },
	{ "tsc52", 9600, NULL, { 0x2E }, 1, 0x12 },
	{ "dus", 57600, "DUS0000", { 0x02, 0x4C, 0x02, 0x04, 0x00 }, 5, 0 },
	{ "duv", 57600, "DUS1100", { 0x02, 0x4C, 0x02, 0x04, 0x00 }, 5, 0 },
	{ "dux", 57600, "DUS1200", { 0x02, 0x4C, 0x02, 0x04, 0x00 }, 5, 0 },
	{ "mtr", 57600, "MTR1000", { 0x02, 0x4C, 0x02, 0x04, 0x00 }, 5, 0 },
	{ "mtr2000", 57600, "MTR2000", { 0x02, 0x4C, 0x02, 0x04, 0x00 }, 5, 0 },
	{ "mee", 38400, "MEE-TRAINER", { 0x02, 0xA5, 0x01, 0x26 }, 4, 0 },
};

static const char *link_path;
static volatile sig_atomic_t stop;

static void on_signal(int sig)
{
	(void)sig;
	stop = 1;
}

static int speed_of(speed_t s)
{
	switch (s) {
	case B9600: return 9600;
	case B19200: return 19200;
	case B38400: return 38400;
	case B57600: return 57600;
	case B115200: return 115200;
	default: return -1;
	}
}

static void answer(int master, const struct kind *k)
{
	unsigned char out[64];
	size_t len = 0;
	if (!k->text) {
		out[len++] = k->answer;
	} else {
		size_t n = strlen(k->text);
		int unitech = k->command[1] == 0x4C;
		out[len++] = k->command[0];
		out[len++] = k->command[1];
		out[len++] = (unsigned char)(unitech ? n + 1 : n);
		if (unitech)
			out[len++] = 0x04;
		memcpy(out + len, k->text, n);
		len += n;
	}
	if (write(master, out, len) < 0)
		perror("touchsim: write");
}

int main(int argc, char **argv)
{
	if (argc < 3) {
		fprintf(stderr, "usage: touchsim LINK KIND [BAUD] [SECONDS]\n");
		return 2;
	}
	const struct kind *kind = NULL;
	for (size_t i = 0; i < sizeof kinds / sizeof kinds[0]; i++)
		if (strcmp(argv[2], kinds[i].name) == 0)
			kind = &kinds[i];
	if (!kind) {
		fprintf(stderr, "touchsim: unknown kind %s\n", argv[2]);
		return 2;
	}
	int baud = (argc > 3 && atoi(argv[3]) > 0) ? atoi(argv[3]) : kind->baud;
	int seconds = argc > 4 ? atoi(argv[4]) : 60;

	int master, slave;
	char slave_name[128];
	struct termios tio;
	if (openpty(&master, &slave, slave_name, NULL, NULL) < 0) {
		perror("touchsim: openpty");
		return 1;
	}
	tcgetattr(slave, &tio);
	cfmakeraw(&tio);
	tcsetattr(slave, TCSANOW, &tio);

	struct stat st;
	link_path = argv[1];
	if (lstat(link_path, &st) == 0 && !S_ISLNK(st.st_mode)) {
		fprintf(stderr, "touchsim: %s exists and is not a link\n", link_path);
		return 1;
	}
	unlink(link_path);
	if (symlink(slave_name, link_path) < 0) {
		perror("touchsim: symlink");
		return 1;
	}
	signal(SIGTERM, on_signal);
	signal(SIGINT, on_signal);
	signal(SIGHUP, on_signal);
	signal(SIGPIPE, SIG_IGN);
	printf("ready %s\n", slave_name);
	fflush(stdout);

	pid_t parent = getppid();
	time_t end = time(NULL) + seconds;
	unsigned char buf[256];
	size_t have = 0;
	while (!stop && time(NULL) < end && getppid() == parent) {
		struct pollfd p = { master, POLLIN, 0 };
		if (poll(&p, 1, 200) <= 0)
			continue;
		ssize_t n = read(master, buf + have, sizeof buf - have);
		if (n <= 0) {
			if (n < 0 && errno != EINTR && errno != EAGAIN && errno != EIO)
				break;
			continue;
		}
		tcgetattr(slave, &tio);
		if (speed_of(cfgetospeed(&tio)) != baud) {
			have = 0; /* noise at another baud rate */
			continue;
		}
		have += (size_t)n;
		while (have > 0) {
			size_t cmp = have < kind->command_len ? have : kind->command_len;
			if (memcmp(buf, kind->command, cmp) == 0) {
				if (have < kind->command_len)
					break; /* wait for the rest of the command */
				answer(master, kind);
				cmp = kind->command_len;
			} else {
				cmp = 1; /* a byte that it does not know */
			}
			memmove(buf, buf + cmp, have - cmp);
			have -= cmp;
		}
	}
	unlink(link_path);
	return 0;
}
