/*
 * Stand-in, under Mono on Linux, for the few kernel32.dll functions through which VellaTia
 * reaches its driver library and pins threads (the program's config maps kernel32.dll here
 * when the OS is not Windows). LoadLibrary("X.dll") opens libX.so from this library's folder;
 * the thread affinity calls keep the masks per thread without moving the thread.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

static __thread uint64_t affinity = ~0ULL;
static __thread uint16_t group;

void *LoadLibrary(const char *name)
{
    Dl_info self;
    char path[4096], base[256];
    if (!dladdr((void *)LoadLibrary, &self))
        return 0;
    const char *slash = strrchr(self.dli_fname, '/');
    int dir = slash ? (int)(slash - self.dli_fname) : 0;
    snprintf(base, sizeof base, "%s", name);
    char *dot = strrchr(base, '.');
    if (dot)
        *dot = 0;
    snprintf(path, sizeof path, "%.*s/lib%s.so", dir, self.dli_fname, base);
    return dlopen(path, RTLD_NOW);
}

void *GetProcAddress(void *module, const char *name) { return dlsym(module, name); }
int FreeLibrary(void *module) { return dlclose(module) == 0; }
void *GetCurrentThread(void) { return (void *)-2; }

uint64_t SetThreadAffinityMask(void *thread, uint64_t mask)
{
    uint64_t previous = affinity;
    affinity = mask;
    return previous;
}

typedef struct { uint64_t mask; uint16_t group, reserved[3]; } group_affinity_t;

/* Processor groups of at most 64 processors, filled in order. */
uint32_t GetActiveProcessorCount(uint16_t g)
{
    long n = sysconf(_SC_NPROCESSORS_ONLN) - 64L * g;
    return n <= 0 ? 0 : n > 64 ? 64 : (uint32_t)n;
}

int SetThreadGroupAffinity(void *thread, const group_affinity_t *wanted, group_affinity_t *previous)
{
    if (previous) {
        memset(previous, 0, sizeof *previous);
        previous->mask = affinity;
        previous->group = group;
    }
    affinity = wanted->mask;
    group = wanted->group;
    return 1;
}
