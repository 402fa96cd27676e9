/*
 * FlashEngine.c: a plain stand-in for the native Flash engine that FENNEVEL's Module1 calls
 * through DllImport("FlashEngine"). It is not the real engine and not a renderer: it draws
 * nothing. It exports only what the library calls: the heap behind Module1.@new and
 * Module1.delete, the engine app that FlashRoot starts and stops, and movies: it reads a SWF file
 * (plain, or compressed with zlib), runs its frames at the movie's frame rate, and hands the host
 * calls found in its DoAction tags (fscommand and ExternalInterface.call) to the movie's table of
 * virtual functions, with their arguments. Of ActionScript it runs only what those calls need.
 */
#include <pthread.h>
#include <stdbool.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <zlib.h>

static pthread_mutex_t engine_lock = PTHREAD_MUTEX_INITIALIZER;
static int engine_apps_up;      /* apps that have the engine up; movies open only while > 0 */

/* The heap that Module1.@new allocates from and Module1.delete frees to. */
void *new(unsigned int size)
{
    return calloc(1, size ? size : 1);
}

void delete(void *p)
{
    free(p);
}

/* The engine app, held in place in the 12 bytes that FlashRoot allocates. */
typedef struct FlashApp {
    int up;
} FlashApp;

FlashApp *ConstructFlashApp(FlashApp *app)
{
    app->up = 0;
    return app;
}

/* Brings the engine up for this app and answers whether it is up. */
bool IsFlashAppActive(FlashApp *app)
{
    pthread_mutex_lock(&engine_lock);
    if (!app->up) {
        app->up = 1;
        engine_apps_up++;
    }
    pthread_mutex_unlock(&engine_lock);
    return app->up;
}

/* Takes the engine down for this app. */
void RunFlashApp(FlashApp *app)
{
    pthread_mutex_lock(&engine_lock);
    if (app->up) {
        app->up = 0;
        engine_apps_up--;
    }
    pthread_mutex_unlock(&engine_lock);
}

void DestructFlashApp(FlashApp *app)
{
    RunFlashApp(app);
}

/* A host call's values, typed as FLASH_VALUE_TYPE in SwfBridge.cs. */
enum { VALUE_UNDEFINED, VALUE_NULL, VALUE_BOOL, VALUE_NUMBER, VALUE_STRING, VALUE_OBJECT };

typedef struct FlashValue {
    unsigned type;
    bool boolean;
    double number;              /* for VALUE_OBJECT: how far along flash.external.ExternalInterface */
    const char *text;
} FlashValue;

/* A host call's arguments, valid during the call. */
typedef struct FlashArgumentList {
    unsigned count;
    FlashValue *values;
} FlashArgumentList;

unsigned GetArgumentCount(FlashArgumentList *args)
{
    return args->count;
}

FlashValue *GetArgument(FlashArgumentList *args, unsigned index)
{
    return index < args->count ? &args->values[index] : NULL;
}

unsigned GetValueType(FlashValue *value)
{
    return value->type;
}

bool GetValueBool(FlashValue *value)
{
    return value->boolean;
}

double GetValueNumber(FlashValue *value)
{
    return value->number;
}

const char *GetValueString(FlashValue *value)
{
    return value->type == VALUE_STRING ? value->text : "";
}

/* A loaded movie: the whole file, uncompressed. */
typedef struct Swf {
    unsigned char *data;
    size_t size;
    size_t pos;                 /* the next tag */
    double frame_ms;            /* 0 where the movie has no frame rate to keep */
    int refs;                   /* the movie's own, and one for each frame being run */
} Swf;

/* What the engine keeps of a movie, behind a pointer in its first 24 bytes. */
typedef struct Movie {
    pthread_mutex_t lock;       /* guards the fields below */
    pthread_cond_t changed;     /* signalled when play ends */
    pthread_mutex_t frame;      /* one frame at a time; recursive, so a host call may step or end it */
    unsigned delay;             /* milliseconds before the engine starts an opened movie; 0: never */
    void *parent_window;
    bool drop_files, run_on_paint, fit_size;
    Swf *swf;                   /* the open movie, or NULL */
    bool has_thread;
    pthread_t thread;           /* the engine's own thread, playing the movie after the delay */
    struct timespec due;        /* when the next frame may run */
} Movie;

/* The engine's part of a movie: word 0 points at the movie's table of virtual functions. Bytes 24
 * to 27 are the managed movie id, which the engine leaves alone. */
typedef struct DirectFlash {
    void **table;
    Movie *movie;
} DirectFlash;

_Static_assert(sizeof(DirectFlash) <= 24, "the engine owns only the first 24 bytes of a movie");

typedef void (*FlashCallback)(DirectFlash *movie, const char *name, FlashArgumentList *args);

void OnFlashCallback(DirectFlash *movie, const char *name, FlashArgumentList *args);
void CloseMovie(DirectFlash *movie);

static void *engine_table[] = { (void *)OnFlashCallback };

DirectFlash *ConstructFlash(DirectFlash *movie)
{
    Movie *m = calloc(1, sizeof *m);
    pthread_condattr_t clock;
    pthread_mutexattr_t recursive;

    pthread_mutex_init(&m->lock, NULL);
    pthread_condattr_init(&clock);
    pthread_condattr_setclock(&clock, CLOCK_MONOTONIC);
    pthread_cond_init(&m->changed, &clock);
    pthread_mutexattr_init(&recursive);
    pthread_mutexattr_settype(&recursive, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&m->frame, &recursive);
    movie->table = engine_table;
    movie->movie = m;
    return movie;
}

/* The engine's own entry: "quit" ends the movie, as a standalone player does; other names are
 * left to the host. */
void OnFlashCallback(DirectFlash *movie, const char *name, FlashArgumentList *args)
{
    (void)args;
    if (strcmp(name, "quit") == 0)
        CloseMovie(movie);
}

unsigned GetRunTimerDelay(DirectFlash *movie)
{
    return movie->movie->delay;
}

void SetRunTimerDelay(DirectFlash *movie, unsigned delay)
{
    movie->movie->delay = delay;
}

void SetParentWindow(DirectFlash *movie, void *window)
{
    movie->movie->parent_window = window;
}

void SetSupportDropFile(DirectFlash *movie, bool drop_files)
{
    movie->movie->drop_files = drop_files;
}

void SetRunFlashOnPaint(DirectFlash *movie, bool run_on_paint)
{
    movie->movie->run_on_paint = run_on_paint;
}

void SetAutoFitSize(DirectFlash *movie, bool fit_size)
{
    movie->movie->fit_size = fit_size;
}

static unsigned read_u16(const unsigned char *p)
{
    return p[0] | p[1] << 8;
}

static uint32_t read_u32(const unsigned char *p)
{
    return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

static void add_ms(struct timespec *t, double ms)
{
    long long ns = t->tv_nsec + (long long)(ms * 1e6);
    t->tv_sec += ns / 1000000000;
    t->tv_nsec = ns % 1000000000;
}

static bool before(const struct timespec *a, const struct timespec *b)
{
    return a->tv_sec < b->tv_sec || (a->tv_sec == b->tv_sec && a->tv_nsec < b->tv_nsec);
}

static void release_swf(Movie *m, Swf *swf)
{
    bool last;

    if (!swf)
        return;
    pthread_mutex_lock(&m->lock);
    last = --swf->refs == 0;
    pthread_mutex_unlock(&m->lock);
    if (last) {
        free(swf->data);
        free(swf);
    }
}

/* Reads a SWF file, "FWS" plain or "CWS" compressed with zlib, up to its first tag. */
static Swf *load_swf(const char *path)
{
    FILE *file = fopen(path, "rb");
    unsigned char *data = NULL;
    size_t size = 0, got;
    Swf *swf;

    if (!file)
        return NULL;
    for (;;) {
        unsigned char *grown = realloc(data, size + 65536);
        if (!grown)
            break;
        data = grown;
        got = fread(data + size, 1, 65536, file);
        size += got;
        if (got < 65536)
            break;
    }
    fclose(file);
    if (size < 8 || (memcmp(data, "FWS", 3) != 0 && memcmp(data, "CWS", 3) != 0)) {
        free(data);
        return NULL;
    }
    if (data[0] == 'C') {
        uLongf length = read_u32(data + 4) > 8 ? read_u32(data + 4) - 8 : 0;
        unsigned char *plain = malloc(8 + length + 1);
        if (!plain || uncompress(plain + 8, &length, data + 8, size - 8) != Z_OK) {
            free(plain);
            free(data);
            return NULL;
        }
        memcpy(plain, data, 8);
        free(data);
        data = plain;
        size = 8 + length;
    }

    /* The frame size, a RECT of 5 + 4 * n bits, then the frame rate in 8.8 and the frame count. */
    size_t pos = size > 8 ? 8 + (5 + 4 * (data[8] >> 3) + 7) / 8 : size;
    if (pos + 4 > size) {
        free(data);
        return NULL;
    }
    double rate = data[pos + 1] + data[pos] / 256.0;
    swf = calloc(1, sizeof *swf);
    swf->data = data;
    swf->size = size;
    swf->pos = pos + 4;
    swf->frame_ms = rate > 0 ? 1000.0 / rate : 0;
    swf->refs = 1;
    return swf;
}

/* Hands a host call to the movie's table; false when the call ended the movie. */
static bool host_call(DirectFlash *movie, Swf *swf, const char *name, FlashValue *values, unsigned count)
{
    FlashArgumentList args = { count, values };
    bool playing;

    ((FlashCallback)movie->table[0])(movie, name, &args);
    pthread_mutex_lock(&movie->movie->lock);
    playing = movie->movie->swf == swf;
    pthread_mutex_unlock(&movie->movie->lock);
    return playing;
}

/* A string that ends inside [*p, end), or NULL; *p moves past it. */
static const char *read_string(const unsigned char **p, const unsigned char *end)
{
    const unsigned char *zero = memchr(*p, 0, end - *p);
    const char *text = (const char *)*p;

    if (!zero)
        return NULL;
    *p = zero + 1;
    return text;
}

#define STACK_SIZE 64

/* Runs a DoAction tag's actions as far as its host calls need: ActionGetURL of "FSCommand:NAME",
 * and ExternalInterface.call(NAME, args...) as ActionScript 2 compiles it. Other actions are
 * skipped. False when a host call ended the movie. */
static bool run_actions(DirectFlash *movie, Swf *swf, const unsigned char *code, size_t size)
{
    FlashValue stack[STACK_SIZE], args[STACK_SIZE];
    unsigned depth = 0, n, i;
    const char **pool = NULL;
    unsigned pool_count = 0;
    size_t pc = 0;
    bool playing = true;
    static const FlashValue undefined = { VALUE_UNDEFINED, false, 0, NULL };
#define POP() (depth > 0 ? stack[--depth] : undefined)
#define PUSH(v) do { if (depth < STACK_SIZE) stack[depth++] = (v); } while (0)

    while (playing && pc < size) {
        unsigned char op = code[pc++];
        const unsigned char *p = code + pc, *end = p;
        FlashValue value = undefined, object, method;

        if (op == 0)
            break;
        if (op >= 0x80) {
            if (pc + 2 > size || read_u16(code + pc) > size - pc - 2)
                break;
            p = code + pc + 2;
            end = p + read_u16(code + pc);
            pc = end - code;
        }
        switch (op) {
        case 0x88:                      /* ActionConstantPool */
            if (end - p < 2)
                break;
            n = read_u16(p);
            p += 2;
            free(pool);
            pool = calloc(n ? n : 1, sizeof *pool);
            for (pool_count = 0; pool_count < n; pool_count++)
                if (!(pool[pool_count] = read_string(&p, end)))
                    break;
            break;
        case 0x96:                      /* ActionPush */
            while (p < end) {
                unsigned char type = *p++;
                size_t need = type == 1 || type == 7 ? 4 : type == 6 ? 8 : type == 5 || type == 8 ? 1 : type == 9 ? 2 : 0;
                if ((size_t)(end - p) < need)
                    break;
                value = undefined;
                if (type == 0) {
                    value.type = VALUE_STRING;
                    if (!(value.text = read_string(&p, end)))
                        break;
                } else if (type == 1) {
                    uint32_t bits = read_u32(p);
                    float f;
                    memcpy(&f, &bits, sizeof f);
                    value.type = VALUE_NUMBER;
                    value.number = f;
                } else if (type == 2) {
                    value.type = VALUE_NULL;
                } else if (type == 5) {
                    value.type = VALUE_BOOL;
                    value.boolean = *p != 0;
                } else if (type == 6) {
                    /* The SWF format stores the high 32 bits first. */
                    uint64_t bits = (uint64_t)read_u32(p) << 32 | read_u32(p + 4);
                    value.type = VALUE_NUMBER;
                    memcpy(&value.number, &bits, sizeof value.number);
                } else if (type == 7) {
                    value.type = VALUE_NUMBER;
                    value.number = (int32_t)read_u32(p);
                } else if (type == 8 || type == 9) {
                    i = type == 8 ? *p : read_u16(p);
                    if (i < pool_count) {
                        value.type = VALUE_STRING;
                        value.text = pool[i];
                    }
                } else if (type != 3) {
                    break;              /* a kind of value these host calls never take */
                }
                p += need;
                PUSH(value);
            }
            break;
        case 0x1C:                      /* ActionGetVariable */
            value = POP();
            object = undefined;
            if (value.type == VALUE_STRING && strcmp(value.text, "flash") == 0) {
                object.type = VALUE_OBJECT;
                object.number = 1;
            }
            PUSH(object);
            break;
        case 0x4E:                      /* ActionGetMember */
            value = POP();
            object = POP();
            if (object.type == VALUE_OBJECT && value.type == VALUE_STRING
                && strcmp(value.text, object.number == 1 ? "external" : "ExternalInterface") == 0
                && object.number < 3)
                object.number++;
            else
                object = undefined;
            PUSH(object);
            break;
        case 0x52:                      /* ActionCallMethod */
            method = POP();
            object = POP();
            value = POP();
            n = value.type == VALUE_NUMBER && value.number > 0 ? (unsigned)value.number : 0;
            for (i = 0; i < n && depth > 0; i++)
                args[i] = POP();
            if (object.type == VALUE_OBJECT && object.number == 3 && method.type == VALUE_STRING
                && strcmp(method.text, "call") == 0 && i > 0 && args[0].type == VALUE_STRING)
                playing = host_call(movie, swf, args[0].text, args + 1, i - 1);
            PUSH(undefined);
            break;
        case 0x17:                      /* ActionPop */
            (void)POP();
            break;
        case 0x83: {                    /* ActionGetURL */
            const char *url = read_string(&p, end);
            const char *target = url ? read_string(&p, end) : NULL;
            if (url && strncasecmp(url, "FSCommand:", 10) == 0) {
                value.type = VALUE_STRING;
                value.text = target ? target : "";
                playing = host_call(movie, swf, url + 10, &value, 1);
            }
            break;
        }
        }
    }
#undef POP
#undef PUSH
    free(pool);
    return playing;
}

/* Runs the tags up to the next ShowFrame; false at the End tag or when the movie was ended. */
static bool run_frame(DirectFlash *movie, Swf *swf)
{
    while (swf->pos + 2 <= swf->size) {
        const unsigned char *tag = swf->data + swf->pos;
        unsigned code = read_u16(tag) >> 6;
        size_t length = read_u16(tag) & 0x3f, head = 2;

        if (length == 0x3f) {
            if (swf->pos + 6 > swf->size)
                break;
            length = read_u32(tag + 2);
            head = 6;
        }
        if (code == 0 || length > swf->size - swf->pos - head)
            break;                      /* End, or a tag cut short */
        swf->pos += head + length;
        if (code == 1)                  /* ShowFrame */
            return true;
        if (code == 12 && !run_actions(movie, swf, tag + head, length))  /* DoAction */
            return false;
    }
    swf->pos = swf->size;
    return false;
}

/* Runs the next frame, keeping to the movie's frame rate; true while frames remain. */
bool PumpMovie(DirectFlash *movie)
{
    Movie *m = movie->movie;
    struct timespec now;
    Swf *swf;
    bool more = false;

    pthread_mutex_lock(&m->frame);
    pthread_mutex_lock(&m->lock);
    swf = m->swf;
    clock_gettime(CLOCK_MONOTONIC, &now);
    while (swf && m->swf == swf && before(&now, &m->due)) {
        pthread_cond_timedwait(&m->changed, &m->lock, &m->due);
        clock_gettime(CLOCK_MONOTONIC, &now);
    }
    swf = m->swf == swf ? swf : NULL;
    if (swf) {
        swf->refs++;
        /* The next frame is due a frame's time after this one started. */
        if (before(&m->due, &now))
            m->due = now;
        add_ms(&m->due, swf->frame_ms);
    }
    pthread_mutex_unlock(&m->lock);

    if (swf) {
        more = run_frame(movie, swf);
        release_swf(m, swf);
    }
    pthread_mutex_unlock(&m->frame);
    return more;
}

/* The engine's own thread: after the delay, plays the movie to its end as PumpMovie does. */
static void *play_after_delay(void *arg)
{
    DirectFlash *movie = arg;
    Movie *m = movie->movie;
    struct timespec start;
    bool playing;

    pthread_mutex_lock(&m->lock);
    Swf *swf = m->swf;
    clock_gettime(CLOCK_MONOTONIC, &start);
    add_ms(&start, m->delay);
    while (swf && m->swf == swf && pthread_cond_timedwait(&m->changed, &m->lock, &start) == 0)
        ;
    playing = swf && m->swf == swf;
    pthread_mutex_unlock(&m->lock);
    while (playing && PumpMovie(movie))
        ;
    return NULL;
}

/* Ends play and the engine's own thread, without waiting on itself when called from inside that
 * thread, and frees the loaded movie. Harmless when nothing is open. */
void CloseMovie(DirectFlash *movie)
{
    Movie *m = movie->movie;
    pthread_t thread;
    bool join = false;
    Swf *swf;

    pthread_mutex_lock(&m->lock);
    swf = m->swf;
    m->swf = NULL;
    pthread_cond_broadcast(&m->changed);
    if (m->has_thread && !pthread_equal(m->thread, pthread_self())) {
        thread = m->thread;
        m->has_thread = false;
        join = true;
    }
    pthread_mutex_unlock(&m->lock);
    if (join)
        pthread_join(thread, NULL);
    release_swf(m, swf);
}

/* Opens a SWF file in place of any open movie; while the engine is up, and when the movie's timer
 * delay is nonzero, the engine starts it that many milliseconds later on a thread of its own. */
bool OpenMovie(DirectFlash *movie, int argc, char **argv, const char *path)
{
    Movie *m = movie->movie;
    bool up;
    Swf *swf;

    (void)argc;
    (void)argv;
    CloseMovie(movie);
    pthread_mutex_lock(&engine_lock);
    up = engine_apps_up > 0;
    pthread_mutex_unlock(&engine_lock);
    if (!up || !(swf = load_swf(path)))
        return false;

    pthread_mutex_lock(&m->lock);
    m->swf = swf;
    clock_gettime(CLOCK_MONOTONIC, &m->due);
    if (m->delay && !m->has_thread)
        m->has_thread = pthread_create(&m->thread, NULL, play_after_delay, movie) == 0;
    pthread_mutex_unlock(&m->lock);
    return true;
}
