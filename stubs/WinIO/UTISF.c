/*
 * Stand-in for the WinIO driver library (UTI.dll / UTISF.dll) that VellaTia's WinIO.cs loads.
 * No driver and no hardware: a register file in memory that answers the exports DLLFUN00..13
 * as the device would, and that tests fill and read back through the stub_* functions.
 *   - port I/O: 64 KiB of byte ports; unmapped ports read 0.
 *     0xCF8/0xCFC: PCI configuration mechanism #1 (address latch, then the dword or its bytes).
 *     an SMBus host controller at a base that tests set (status, control, command, slave
 *     address, data 0/1 and block data at base+0..7): byte, byte-data, word-data and block
 *     transactions, block bytes handed over through bit 7 of the status; SPD pages selected by
 *     writes to 0x36/0x37. A device is present once a test gives it a register.
 *   - MSRs, physical memory dwords and CPUID leaves: sparse tables, 0 where unset. An MSR that
 *     a test makes count, as APERF and MPERF do, reads as the value last written plus its rate
 *     for each microsecond since that write.
 */
#include <stdint.h>
#include <string.h>
#include <time.h>

#define SLOTS 65536

typedef struct { uint64_t key; uint64_t value; int used; } slot_t;

static uint8_t ports[65536];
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

/* Counting MSRs */
static struct { uint32_t index; double rate, since; } counters[8];
static int ncounters;

static double now_us(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec * 1e6 + t.tv_nsec / 1e3;
}

static int counter_of(uint32_t index)
{
    for (int i = 0; i < ncounters; i++)
        if (counters[i].index == index)
            return i;
    return -1;
}

/* SMBus host controller */
typedef struct { uint8_t addr, cmd, len, data[32]; } block_t;
static uint16_t smb_base;
static uint8_t smb_sts, smb_cmd, smb_slva, smb_d0, smb_d1, smb_blk, spd_page;
static slot_t smb_regs[SLOTS];
static block_t blocks_out[64], blocks_in[64];
static int nblocks_out, nblocks_in;
static block_t transfer;
static int transfer_pos, transfer_dir; /* 1 write, 2 read */

static uint64_t smb_key(uint8_t addr, uint32_t page, uint32_t reg)
{
    page = addr >= 0x50 && addr <= 0x57 ? page : 0;
    return (uint64_t)addr << 40 | (uint64_t)page << 32 | reg;
}

static int smb_present(uint8_t addr) { return find(smb_regs, (uint64_t)addr << 40 | 0xFFFFFFFFu, 0) != 0; }

static block_t *block_of(block_t *table, int *n, uint8_t addr, uint8_t cmd, int create)
{
    for (int i = 0; i < *n; i++)
        if (table[i].addr == addr && table[i].cmd == cmd)
            return &table[i];
    if (!create || *n == 64)
        return 0;
    table[*n] = (block_t){ addr, cmd, 0, { 0 } };
    return &table[(*n)++];
}

static void smb_start(uint8_t control)
{
    uint8_t addr = smb_slva >> 1, protocol = control & 0x1C;
    int read = smb_slva & 1;
    if (!read && (addr == 0x36 || addr == 0x37)) {
        spd_page = addr - 0x36;
        smb_sts = 0x02;
        return;
    }
    if (!smb_present(addr)) {
        smb_sts = 0x04;
        return;
    }
    if (protocol == 0x14) {
        transfer = (block_t){ addr, smb_cmd, smb_d0, { 0 } };
        transfer_pos = 0;
        if (read) {
            block_t *b = block_of(blocks_in, &nblocks_in, addr, smb_cmd, 0);
            transfer.len = b ? b->len : 0;
            memcpy(transfer.data, b ? b->data : transfer.data, transfer.len);
            smb_d0 = transfer.len;
            smb_blk = transfer.data[0];
            transfer_dir = 2;
        } else {
            transfer.data[0] = smb_blk;
            transfer_dir = 1;
        }
        smb_sts = 0x80;
        return;
    }
    if (protocol == 0x08) {
        if (read)
            smb_d0 = (uint8_t)get(smb_regs, smb_key(addr, spd_page, smb_cmd));
        else
            put(smb_regs, smb_key(addr, spd_page, smb_cmd), smb_d0);
    } else if (protocol == 0x0C) {
        uint64_t key = smb_key(addr, spd_page, 0x10000u | smb_cmd);
        if (read) {
            uint32_t w = (uint32_t)get(smb_regs, key);
            smb_d0 = (uint8_t)w;
            smb_d1 = (uint8_t)(w >> 8);
        } else
            put(smb_regs, key, smb_d0 | smb_d1 << 8);
    } else if (read)
        smb_d0 = (uint8_t)get(smb_regs, smb_key(addr, spd_page, 0x20000u));
    else
        put(smb_regs, smb_key(addr, spd_page, 0x20000u), smb_cmd);
    smb_sts = 0x02;
}

static void smb_status_write(uint8_t value)
{
    smb_sts &= ~value;
    if (!(value & 0x80) || !transfer_dir)
        return;
    if (transfer_dir == 1) {
        if (value & 0x40 || ++transfer_pos >= 32 || transfer_pos >= transfer.len) {
            block_t *b = block_of(blocks_out, &nblocks_out, transfer.addr, transfer.cmd, 1);
            if (b)
                *b = transfer;
            transfer_dir = 0;
            smb_sts |= 0x02;
            return;
        }
        transfer.data[transfer_pos] = smb_blk;
    } else if (++transfer_pos < transfer.len) {
        smb_blk = transfer.data[transfer_pos];
    } else {
        transfer_dir = 0;
        smb_sts |= 0x02;
        return;
    }
    smb_sts |= 0x80;
}

static int smb_read(uint16_t port, uint32_t *value)
{
    if (!smb_base || port < smb_base || port > smb_base + 7)
        return 0;
    uint8_t r[8] = { smb_sts, 0, 0, smb_cmd, smb_slva, smb_d0, smb_d1, smb_blk };
    *value = r[port - smb_base];
    return 1;
}

static int smb_write(uint16_t port, uint8_t value)
{
    if (!smb_base || port < smb_base || port > smb_base + 7)
        return 0;
    switch (port - smb_base) {
    case 0: smb_status_write(value); break;
    case 2: if (value & 0x40) smb_start(value); break;
    case 3: smb_cmd = value; break;
    case 4: smb_slva = value; break;
    case 5: smb_d0 = value; break;
    case 6: smb_d1 = value; break;
    case 7: smb_blk = value; break;
    }
    return 1;
}

static uint32_t port_read(uint16_t port, uint16_t size)
{
    if (port >= 0xCFC && port < 0xD00 && (pci_address & 0x80000000u)) {
        uint32_t dword = (uint32_t)get(pci, pci_address & 0x80FFFFFCu);
        return (dword >> ((port - 0xCFC) * 8)) & (size >= 4 ? 0xFFFFFFFFu : (1u << (size * 8)) - 1);
    }
    if (port == 0xCF8 && size == 4)
        return pci_address;
    uint32_t value = 0;
    if (size == 1 && smb_read(port, &value))
        return value;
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
    if (size == 1 && smb_write(port, (uint8_t)value))
        return;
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
    int c = counter_of(index);
    if (c >= 0)
        v += (uint64_t)(counters[c].rate * (now_us() - counters[c].since));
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
int DLLFUN13(uint32_t index, uint32_t eax, uint32_t edx)
{
    int c = counter_of(index);
    if (c >= 0)
        counters[c].since = now_us();
    put(msr, index, ((uint64_t)edx << 32) | eax);
    return 1;
}

/* What tests use to set the values a device would hold and read back what the program wrote. */
void stub_reset(void)
{
    memset(ports, 0, sizeof ports);
    memset(pci, 0, sizeof pci);
    memset(msr, 0, sizeof msr);
    memset(mem, 0, sizeof mem);
    memset(cpuid, 0, sizeof cpuid);
    ncounters = 0;
    pci_address = 0;
    memset(smb_regs, 0, sizeof smb_regs);
    nblocks_in = nblocks_out = transfer_dir = 0;
    smb_base = smb_sts = spd_page = 0;
}
int stub_started(void) { return started; }
uint32_t stub_pci(uint32_t bus, uint32_t dev, uint32_t func, uint32_t reg)
{
    return (uint32_t)get(pci, 0x80000000u | bus << 16 | dev << 11 | func << 8 | (reg & 0xFC));
}
void stub_set_pci(uint32_t bus, uint32_t dev, uint32_t func, uint32_t reg, uint32_t value)
{
    put(pci, 0x80000000u | bus << 16 | dev << 11 | func << 8 | (reg & 0xFC), value);
}
void stub_set_msr(uint32_t index, uint64_t value) { put(msr, index, value); }
/* From now on MSR index counts up by rate for each microsecond. */
void stub_set_msr_rate(uint32_t index, double rate)
{
    int c = counter_of(index);
    if (c < 0)
        c = ncounters++;
    counters[c].index = index;
    counters[c].rate = rate;
    counters[c].since = now_us();
}
uint32_t stub_mem(uint64_t addr) { return (uint32_t)get(mem, addr); }
void stub_set_mem(uint64_t addr, uint32_t value) { put(mem, addr, value); }
void stub_set_cpuid(uint32_t leaf, uint32_t eax, uint32_t ebx, uint32_t ecx, uint32_t edx)
{
    uint32_t r[4] = { eax, ebx, ecx, edx };
    for (int i = 0; i < 4; i++)
        put(cpuid, ((uint64_t)leaf << 2) | i, r[i]);
}
void stub_smbus(uint16_t base) { smb_base = base; }
/* Register reg of the SMBus device at addr (for SPD, reg 256..511 is the upper page). */
void stub_set_smbus(uint8_t addr, uint32_t reg, uint8_t value)
{
    put(smb_regs, smb_key(addr, reg >> 8 & 1, reg & 0xFF), value);
    put(smb_regs, (uint64_t)addr << 40 | 0xFFFFFFFFu, 1);
}
uint8_t stub_smbus_reg(uint8_t addr, uint32_t reg)
{
    return (uint8_t)get(smb_regs, smb_key(addr, reg >> 8 & 1, reg & 0xFF));
}
/* The last block the program wrote to (addr, cmd); returns its length. */
int stub_smbus_block(uint8_t addr, uint8_t cmd, uint8_t *data)
{
    block_t *b = block_of(blocks_out, &nblocks_out, addr, cmd, 0);
    if (!b)
        return -1;
    memcpy(data, b->data, b->len);
    return b->len;
}
void stub_set_smbus_block(uint8_t addr, uint8_t cmd, const uint8_t *data, int len)
{
    block_t *b = block_of(blocks_in, &nblocks_in, addr, cmd, 1);
    b->len = (uint8_t)len;
    memcpy(b->data, data, len);
    put(smb_regs, (uint64_t)addr << 40 | 0xFFFFFFFFu, 1);
}
