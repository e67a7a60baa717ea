/* Stand-in for Windows' MCI media player (mciSendString in winmm.dll), so that the program runs under Mono.
 * It plays no sound and reads no media: for each alias it opens it keeps the state a player keeps
 * (mode, position, speed, volume) and answers the commands the program sends. Each command it gets is
 * written on standard error. It posts no MM_MCINOTIFY, as it has no end of media.
 * Built into libwinmm.so by src/quran.csproj. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>

#define MCIERR_BASE 256
#define MCIERR_UNRECOGNIZED_KEYWORD (MCIERR_BASE + 3)
#define MCIERR_UNRECOGNIZED_COMMAND (MCIERR_BASE + 5)
#define MCIERR_INVALID_DEVICE_NAME (MCIERR_BASE + 7)
#define MCIERR_OUT_OF_MEMORY (MCIERR_BASE + 8)
#define MCIERR_BAD_INTEGER (MCIERR_BASE + 14)
#define MCIERR_DUPLICATE_ALIAS (MCIERR_BASE + 33)
#define MCIERR_OUTOFRANGE (MCIERR_BASE + 38)

struct player
{
    char alias[128];
    const char *mode;
    long position;      /* at the time since, in milliseconds */
    double since;
    long speed, volume;
};

static struct player players[16];

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1000.0 + t.tv_nsec / 1e6;
}

static long position(const struct player *p)
{
    if (strcmp(p->mode, "playing") != 0)
        return p->position;
    return p->position + (long)((now() - p->since) * p->speed / 1000);
}

static void change(struct player *p, const char *mode, long position)
{
    p->position = position;
    p->since = now();
    p->mode = mode;
}

static struct player *find(const char *alias)
{
    for (int i = 0; i < 16; i++)
        if (players[i].alias[0] && strcasecmp(players[i].alias, alias) == 0)
            return &players[i];
    return NULL;
}

/* Splits the command into words; a word in double quotes may hold spaces. */
static int split(char *s, char **words, int most)
{
    int n = 0;
    while (n < most)
    {
        s += strspn(s, " ");
        if (!*s)
            break;
        if (*s == '"')
        {
            words[n++] = ++s;
            s = strchr(s, '"');
            if (!s)
                break;
        }
        else
        {
            words[n++] = s;
            s += strcspn(s, " ");
            if (!*s)
                break;
        }
        *s++ = 0;
    }
    return n;
}

static int integer(const char *word, long *value)
{
    char *end;
    *value = strtol(word, &end, 10);
    return *word && !*end;
}

int mciSendString(const char *command, char *buffer, int size, void *callback)
{
    char line[1024], *w[8];
    long value;
    struct player *p;
    (void)callback;

    fprintf(stderr, "mci: %s\n", command);
    snprintf(line, sizeof line, "%s", command);
    int n = split(line, w, 8);
    if (n < 2)
        return MCIERR_UNRECOGNIZED_COMMAND;

    if (strcasecmp(w[0], "open") == 0)
    {
        if (n < 4 || strcasecmp(w[n - 2], "alias") != 0)
            return MCIERR_UNRECOGNIZED_KEYWORD;
        if (find(w[n - 1]))
            return MCIERR_DUPLICATE_ALIAS;
        for (p = players; p < players + 16 && p->alias[0]; p++)
            ;
        if (p == players + 16)
            return MCIERR_OUT_OF_MEMORY;
        snprintf(p->alias, sizeof p->alias, "%s", w[n - 1]);
        p->speed = p->volume = 1000;
        change(p, "stopped", 0);
        return 0;
    }

    p = find(w[1]);
    if (!p)
        return MCIERR_INVALID_DEVICE_NAME;
    if (strcasecmp(w[0], "play") == 0)
        change(p, "playing", position(p));
    else if (strcasecmp(w[0], "pause") == 0)
        change(p, "paused", position(p));
    else if (strcasecmp(w[0], "stop") == 0)
        change(p, "stopped", position(p));
    else if (strcasecmp(w[0], "close") == 0)
        p->alias[0] = 0;
    else if (strcasecmp(w[0], "status") == 0 && n == 3)
    {
        char answer[32];
        if (strcasecmp(w[2], "mode") == 0)
            snprintf(answer, sizeof answer, "%s", p->mode);
        else if (strcasecmp(w[2], "speed") == 0)
            snprintf(answer, sizeof answer, "%ld", p->speed);
        else if (strcasecmp(w[2], "volume") == 0)
            snprintf(answer, sizeof answer, "%ld", p->volume);
        else if (strcasecmp(w[2], "position") == 0)
            snprintf(answer, sizeof answer, "%ld", position(p));
        else
            return MCIERR_UNRECOGNIZED_KEYWORD;
        if (buffer && size > 0)
            snprintf(buffer, size, "%s", answer);
    }
    else if (strcasecmp(w[0], "set") == 0 && n == 4 && strcasecmp(w[2], "speed") == 0)
    {
        if (!integer(w[3], &value))
            return MCIERR_BAD_INTEGER;
        if (value < 0)
            return MCIERR_OUTOFRANGE;
        change(p, p->mode, position(p));
        p->speed = value;
    }
    else if (strcasecmp(w[0], "setaudio") == 0 && n == 5 && strcasecmp(w[2], "volume") == 0 && strcasecmp(w[3], "to") == 0)
    {
        if (!integer(w[4], &value))
            return MCIERR_BAD_INTEGER;
        if (value < 0 || value > 1000)
            return MCIERR_OUTOFRANGE;
        p->volume = value;
    }
    else if (strcasecmp(w[0], "seek") == 0 && n == 4 && strcasecmp(w[2], "to") == 0)
    {
        if (!integer(w[3], &value))
            return MCIERR_BAD_INTEGER;
        if (value < 0)
            return MCIERR_OUTOFRANGE;
        change(p, "stopped", value);
    }
    else
        return MCIERR_UNRECOGNIZED_COMMAND;
    return 0;
}
