/*
 * Stand-in for the WinIO driver library (UTI.dll / UTISF.dll) that VellaTia's WinIO.cs loads.
 * No driver and no hardware: a register file in memory that answers the exports DLLFUN00..13
 * as the device would, and that tests fill and read back through the stub_* functions.
 *   - port I/O: 64 KiB of byte ports; unmapped ports read 0.
 *     0xCF8/0xCFC: PCI configuration mechanism #1 (address latch, then the dword or its bytes).
 *     0x70/0x71:   CMOS index (bit 7, the NMI mask, ignored) and data.
 *     index/data pairs that tests register (Super I/O configuration at 0x2E/0x2F, a hardware
 *     monitor's base+5/base+6): the data port reaches register [index] of the bank that the
 *     pair's select register names (the logical device at 0x07, a bank at 0x4E); registers
 *     below global_below are not banked.
 *   - MSRs, physical memory dwords and CPUID leaves: sparse tables, 0 where unset.
 */
#include <stdint.h>
#include <string.h>

#define SLOTS 65536

typedef struct { uint64_t key; uint64_t value; int used; } slot_t;

static uint8_t ports[65536];
static uint8_t cmos[128];
static uint32_t pci_address;
static slot_t pci[SLOTS], msr[SLOTS], mem[SLOTS], cpuid[SLOTS];
static int started;

static slot_t *find(slot_t *table, uint64_t key, int create)
{
    uint64_t h = (key * 0x9E3779B97F4A7C15ULL) >> 48;
    for (int n = 0; n < SLOTS; n++, h = (h + 1) % SLOTS) {
        if (table[h].used && table[h].key == key)
            return &table[h];
        if (!table[h].used) {
            if (!create)
                return 0;
            table[h].used = 1;
            table[h].key = key;
            table[h].value = 0;
            return &table[h];
        }
    }
    return 0;
}

static uint64_t get(slot_t *table, uint64_t key)
{
    slot_t *s = find(table, key, 0);
    return s ? s->value : 0;
}

static void put(slot_t *table, uint64_t key, uint64_t value)
{
    find(table, key, 1)->value = value;
}

typedef struct { uint16_t index_port, data_port; uint8_t select, global_below, index; } pair_t;
static pair_t pairs[16];
static int npairs;
static slot_t banks[SLOTS];

static pair_t *pair_of_data(uint16_t port)
{
    for (int i = 0; i < npairs; i++)
        if (pairs[i].data_port == port)
            return &pairs[i];
    return 0;
}

static uint64_t bank_key(pair_t *p, uint8_t index)
{
    uint64_t id = (uint64_t)(p - pairs) << 24;
    if (index == p->select)
        return id | 0xFF0000 | index;
    if (index < p->global_below)
        return id | 0xFE0000 | index;
    return id | get(banks, id | 0xFF0000 | p->select) << 8 | index;
}

static uint32_t port_read(uint16_t port, uint16_t size)
{
    if (port >= 0xCFC && port < 0xD00 && (pci_address & 0x80000000u)) {
        uint32_t dword = (uint32_t)get(pci, pci_address & 0x80FFFFFCu);
        return (dword >> ((port - 0xCFC) * 8)) & (size >= 4 ? 0xFFFFFFFFu : (1u << (size * 8)) - 1);
    }
    if (port == 0xCF8 && size == 4)
        return pci_address;
    if (port == 0x71)
        return cmos[ports[0x70] & 0x7F];
    pair_t *p = pair_of_data(port);
    if (p)
        return (uint32_t)get(banks, bank_key(p, p->index));
    uint32_t value = 0;
    for (int i = 0; i < size && i < 4; i++)
        value |= (uint32_t)ports[(uint16_t)(port + i)] << (i * 8);
    return value;
}

static void port_write(uint16_t port, uint32_t value, uint16_t size)
{
    if (port == 0xCF8 && size == 4) {
        pci_address = value;
        return;
    }
    if (port >= 0xCFC && port < 0xD00 && (pci_address & 0x80000000u)) {
        uint64_t key = pci_address & 0x80FFFFFCu;
        uint32_t shift = (port - 0xCFC) * 8;
        uint32_t mask = (size >= 4 ? 0xFFFFFFFFu : (1u << (size * 8)) - 1) << shift;
        put(pci, key, ((uint32_t)get(pci, key) & ~mask) | ((value << shift) & mask));
        return;
    }
    if (port == 0x71) {
        cmos[ports[0x70] & 0x7F] = (uint8_t)value;
        return;
    }
    pair_t *p = pair_of_data(port);
    if (p) {
        put(banks, bank_key(p, p->index), (uint8_t)value);
        return;
    }
    for (int i = 0; i < npairs; i++)
        if (pairs[i].index_port == port)
            pairs[i].index = (uint8_t)value;
    for (int i = 0; i < size && i < 4; i++)
        ports[(uint16_t)(port + i)] = (uint8_t)(value >> (i * 8));
}

/* The exports, as WinIO.cs binds them. */
int DLLFUN00(void) { return sizeof(void *) == 8; }                           /* Is64BitOS */
int DLLFUN07(void) { started = 1; return 1; }                                /* InitializeWinIo */
int DLLFUN08(void) { started = 0; return 1; }                                /* ShutdownWinIo */
int DLLFUN03(void *addr, uint32_t *value) { *value = (uint32_t)get(mem, (uint64_t)addr); return 1; }
int DLLFUN04(void *addr, uint32_t value) { put(mem, (uint64_t)addr, value); return 1; }
int DLLFUN05(uint16_t port, uint32_t *value, uint16_t size) { *value = port_read(port, size); return 1; }
int DLLFUN06(uint16_t port, uint32_t value, uint16_t size) { port_write(port, value, size); return 1; }
int DLLFUN11(uint32_t index, uint32_t *eax, uint32_t *edx)
{
    uint64_t v = get(msr, index);
    *eax = (uint32_t)v;
    *edx = (uint32_t)(v >> 32);
    return 1;
}
int DLLFUN12(uint8_t *buf, uint32_t leaf)
{
    for (int i = 0; i < 4; i++) {
        uint32_t r = (uint32_t)get(cpuid, ((uint64_t)leaf << 2) | i);
        memcpy(buf + i * 4, &r, 4);
    }
    return 1;
}
int DLLFUN13(uint32_t index, uint32_t eax, uint32_t edx) { put(msr, index, ((uint64_t)edx << 32) | eax); return 1; }

/* What tests use to set the values a device would hold and read back what the program wrote. */
void stub_reset(void)
{
    memset(ports, 0, sizeof ports);
    memset(cmos, 0, sizeof cmos);
    memset(pci, 0, sizeof pci);
    memset(msr, 0, sizeof msr);
    memset(mem, 0, sizeof mem);
    memset(cpuid, 0, sizeof cpuid);
    memset(banks, 0, sizeof banks);
    npairs = 0;
    pci_address = 0;
}
int stub_started(void) { return started; }
uint32_t stub_port(uint16_t port, uint16_t size) { return port_read(port, size); }
void stub_set_port(uint16_t port, uint32_t value, uint16_t size) { port_write(port, value, size); }
uint32_t stub_pci(uint32_t bus, uint32_t dev, uint32_t func, uint32_t reg)
{
    return (uint32_t)get(pci, 0x80000000u | bus << 16 | dev << 11 | func << 8 | (reg & 0xFC));
}
void stub_set_pci(uint32_t bus, uint32_t dev, uint32_t func, uint32_t reg, uint32_t value)
{
    put(pci, 0x80000000u | bus << 16 | dev << 11 | func << 8 | (reg & 0xFC), value);
}
uint64_t stub_msr(uint32_t index) { return get(msr, index); }
void stub_set_msr(uint32_t index, uint64_t value) { put(msr, index, value); }
uint32_t stub_mem(uint64_t addr) { return (uint32_t)get(mem, addr); }
void stub_set_mem(uint64_t addr, uint32_t value) { put(mem, addr, value); }
uint8_t stub_cmos(uint8_t index) { return cmos[index & 0x7F]; }
void stub_set_cpuid(uint32_t leaf, uint32_t eax, uint32_t ebx, uint32_t ecx, uint32_t edx)
{
    uint32_t r[4] = { eax, ebx, ecx, edx };
    for (int i = 0; i < 4; i++)
        put(cpuid, ((uint64_t)leaf << 2) | i, r[i]);
}
void stub_index_pair(uint16_t index_port, uint16_t data_port, uint8_t select, uint8_t global_below)
{
    pairs[npairs++] = (pair_t){ index_port, data_port, select, global_below, 0 };
}
/* Register [index] of bank bank (the select register's value) of a registered pair. */
uint8_t stub_bank(uint16_t data_port, uint8_t bank, uint8_t index)
{
    pair_t *p = pair_of_data(data_port);
    uint8_t saved = (uint8_t)get(banks, bank_key(p, p->select));
    put(banks, bank_key(p, p->select), bank);
    uint8_t value = (uint8_t)get(banks, bank_key(p, index));
    put(banks, bank_key(p, p->select), saved);
    return value;
}
void stub_set_bank(uint16_t data_port, uint8_t bank, uint8_t index, uint8_t value)
{
    pair_t *p = pair_of_data(data_port);
    uint8_t saved = (uint8_t)get(banks, bank_key(p, p->select));
    put(banks, bank_key(p, p->select), bank);
    put(banks, bank_key(p, index), value);
    if (index != p->select)
        put(banks, bank_key(p, p->select), saved);
}
