/*
 * STAND-IN for winmm.dll's Media Control Interface, for machines with no CD drive and no winmm.dll.
 * The build compiles it into libwinmm.so beside the program, where Mono finds it for
 * [DllImport("winmm.dll")], and it answers the command strings that src/SolneTia sends to the alias
 * "cd" for the one drive and disc of the environment variable STUB_CD (see stubs/Ripper/CDDrive.cs):
 * STUB_CD=D:183000,245000,61000d is drive D with tracks of those lengths in milliseconds ("d": a data
 * track), STUB_CD=D: is drive D with no disc. Nothing is heard: while playing, the position advances
 * with the monotonic clock and stops at the end of the disc. Answers are in milliseconds whatever the
 * time format; in the tmsf format a position to play or seek from is a track number. As with a real
 * drive, the alias opens with no disc but then reads no tracks, and stays in use until it is closed.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_OUTOFRANGE 282
#define MCIERR_DEVICE_NOT_READY 276
#define MCIERR_DUPLICATE_ALIAS 289
#define MAX_TRACKS 99

static int is_open = 0, tmsf = 0, playing = 0, paused = 0, track_count = 0;
static unsigned long long tracks[MAX_TRACKS], disc_length = 0, position = 0, started = 0;

static unsigned long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (unsigned long long)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

/* The position now; a play that has reached the end of the disc stops there. */
static unsigned long long current_position(void)
{
	if (playing) {
		unsigned long long p = position + (now_ms() - started);
		if (p < disc_length)
			return p;
		playing = 0;
		position = disc_length;
	}
	return position;
}

static void halt(int pause)
{
	position = current_position();
	playing = 0;
	paused = pause;
}

/*
 * Mono 6.8 copies a native answer back into only the last chunk of a StringBuilder, and GeneralDevice's
 * buffer starts with an empty 16-character chunk, so the first 16 characters come back as NULs: every
 * answer is therefore written after 16 spaces, which GeneralDevice's callers trim or parse away.
 */
static int answer(char *ret, int len, int code, const char *text)
{
	if (ret && len > 0)
		snprintf(ret, len, "%16s%s", "", text);
	return code;
}

static int answer_number(char *ret, int len, unsigned long long n)
{
	char text[32];
	snprintf(text, sizeof text, "%llu", n);
	return answer(ret, len, 0, text);
}

/* Opens the disc of STUB_CD in the drive named by "d:\"; fails for another drive or an alias in use. */
static int open_drive(const char *drive, char *ret, int len)
{
	const char *setting = getenv("STUB_CD");
	char *next;
	if (is_open)
		return answer(ret, len, MCIERR_DUPLICATE_ALIAS, "The alias is already in use.");
	if (!setting || strlen(setting) < 2 || setting[1] != ':' || strncasecmp(drive, setting, 2) != 0)
		return answer(ret, len, MCIERR_INVALID_DEVICE_NAME, "There is no such CD drive.");
	track_count = 0;
	disc_length = 0;
	for (setting += 2; *setting && track_count < MAX_TRACKS; setting = next) {
		tracks[track_count] = strtoull(setting, &next, 10);
		disc_length += tracks[track_count++];
		next += strcspn(next, ",");
		next += (*next == ',');
	}
	is_open = 1;
	tmsf = playing = paused = 0;
	position = 0;
	return answer(ret, len, 0, "");
}

/* Where "play cd from N" or "seek cd to N" goes: in tmsf N is a track, else milliseconds. */
static int target(const char *arg, unsigned long long *to)
{
	unsigned long long n = strtoull(arg, NULL, 10);
	int t;
	if (!tmsf) {
		*to = n;
		return n <= disc_length;
	}
	if (n < 1 || n > (unsigned long long)track_count)
		return 0;
	for (*to = 0, t = 1; t < (int)n; t++)
		*to += tracks[t - 1];
	return 1;
}

int mciSendStringA(const char *command, char *ret, int len, void *callback)
{
	char verb[16] = "", alias[16] = "", rest[200] = "";
	unsigned long long to;
	int n = 0, volume;
	(void)callback;
	sscanf(command, "%15s %15s %n", verb, alias, &n);
	if (n > 0)
		snprintf(rest, sizeof rest, "%s", command + n);
	if (strlen(rest) >= 5 && strcmp(rest + strlen(rest) - 5, " wait") == 0)
		rest[strlen(rest) - 5] = '\0';

	if (strcmp(verb, "open") == 0 && strstr(rest, "type cdaudio alias cd"))
		return open_drive(alias, ret, len);
	if (!is_open || strcmp(alias, "cd") != 0)
		return answer(ret, len, MCIERR_INVALID_DEVICE_NAME, "The device is not open.");

	if (strcmp(verb, "close") == 0) {
		is_open = playing = paused = 0;
		return answer(ret, len, 0, "");
	}
	if (strcmp(verb, "set") == 0 && strncmp(rest, "time format ", 12) == 0) {
		if (strcmp(rest + 12, "ms") != 0 && strcmp(rest + 12, "msf") != 0 && strcmp(rest + 12, "tmsf") != 0)
			return answer(ret, len, MCIERR_UNRECOGNIZED_COMMAND, "Unknown time format.");
		tmsf = strcmp(rest + 12, "tmsf") == 0;
		return answer(ret, len, 0, "");
	}
	if (strcmp(verb, "status") == 0) {
		if (strcmp(rest, "number of tracks") == 0)
			return track_count == 0
				? answer(ret, len, MCIERR_DEVICE_NOT_READY, "There is no disc in the drive.")
				: answer_number(ret, len, track_count);
		if (strcmp(rest, "length") == 0)
			return answer_number(ret, len, disc_length);
		if (sscanf(rest, "length track %d", &n) == 1) {
			if (n < 1 || n > track_count)
				return answer(ret, len, MCIERR_OUTOFRANGE, "No such track.");
			return answer_number(ret, len, tracks[n - 1]);
		}
		if (strcmp(rest, "position") == 0)
			return answer_number(ret, len, current_position());
		if (strcmp(rest, "media present") == 0)
			return answer(ret, len, 0, track_count ? "true" : "false");
		if (strcmp(rest, "mode") == 0) {
			current_position();
			return answer(ret, len, 0, playing ? "playing" : paused ? "paused" : "stopped");
		}
	}
	if (strcmp(verb, "play") == 0 && strncmp(rest, "from ", 5) == 0) {
		if (!target(rest + 5, &to))
			return answer(ret, len, MCIERR_OUTOFRANGE, "The position is out of range.");
		position = to;
		started = now_ms();
		playing = 1;
		paused = 0;
		return answer(ret, len, 0, "");
	}
	if (strcmp(verb, "seek") == 0 && strncmp(rest, "to ", 3) == 0) {
		if (strcmp(rest + 3, "start") == 0)
			to = 0;
		else if (!target(rest + 3, &to))
			return answer(ret, len, MCIERR_OUTOFRANGE, "The position is out of range.");
		halt(0);
		position = to;
		return answer(ret, len, 0, "");
	}
	if ((strcmp(verb, "pause") == 0 || strcmp(verb, "stop") == 0) && rest[0] == '\0') {
		halt(strcmp(verb, "pause") == 0);
		return answer(ret, len, 0, "");
	}
	/* setaudio cd [left|right] volume [left|right|treble|bass] to N, and setaudio cd [left|right] on|off */
	if (strcmp(verb, "setaudio") == 0) {
		if ((sscanf(rest, "volume to %d%n", &volume, &n) == 1
		  || sscanf(rest, "%*[a-z] volume to %d%n", &volume, &n) == 1
		  || sscanf(rest, "volume %*[a-z] to %d%n", &volume, &n) == 1) && rest[n] == '\0')
			return volume < 0 || volume > 1000
				? answer(ret, len, MCIERR_OUTOFRANGE, "The volume is out of range.")
				: answer(ret, len, 0, "");
		if (strcmp(rest, "on") == 0 || strcmp(rest, "off") == 0 || strcmp(rest, "left on") == 0
		 || strcmp(rest, "left off") == 0 || strcmp(rest, "right on") == 0 || strcmp(rest, "right off") == 0)
			return answer(ret, len, 0, "");
	}
	return answer(ret, len, MCIERR_UNRECOGNIZED_COMMAND, "Unknown command.");
}
