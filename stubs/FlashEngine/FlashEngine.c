/*
 * FlashEngine.c: a plain stand-in for the native Flash engine that FENNEVEL's Module1 calls
 * through DllImport("FlashEngine"). It is not the real engine and not a renderer: it draws
 * nothing. It exports only what the library's jobs reach: the heap behind Module1.@new and
 * Module1.delete, and the engine app that FlashRoot starts and stops.
 */
#include <pthread.h>
#include <stdbool.h>
#include <stdlib.h>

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
