/*
 * Stand-in, under Mono on Linux, for ntdll.dll's NtQuerySystemInformation as CPULoad.cs asks it
 * (SystemProcessorPerformanceInformation, class 8): the idle, kernel and user times of each
 * logical processor, kept in memory and set by tests through stub_set_processor_times.
 */
#include <stdint.h>
#include <string.h>

typedef struct {
    int64_t IdleTime, KernelTime, UserTime, Reserved0, Reserved1;
    uint64_t Reserved2;
} processor_times_t;

static processor_times_t times[64];
static int processors;

int NtQuerySystemInformation(int information_class, processor_times_t *out, int size, intptr_t *return_length)
{
    int n = processors;
    if (information_class != 8)
        return (int)0xC0000003; /* STATUS_INVALID_INFO_CLASS */
    if (size < n * (int)sizeof *out)
        return (int)0xC0000004; /* STATUS_INFO_LENGTH_MISMATCH */
    memcpy(out, times, n * sizeof *out);
    *return_length = n * (intptr_t)sizeof *out;
    return 0;
}

void stub_set_processor_times(int processor, int64_t idle, int64_t kernel, int64_t user)
{
    times[processor].IdleTime = idle;
    times[processor].KernelTime = kernel;
    times[processor].UserTime = user;
    if (processor >= processors)
        processors = processor + 1;
}
