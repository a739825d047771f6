/*
 * Stand-in for the isob.dll helper's UEFI boot-order functions that VellaTia's BootOrder.cs
 * calls (getfwenv, getfwenvbootstr, setfwenv). No firmware behind it: the BootOrder variable
 * and the boot option titles are kept in memory, and tests set them through stub_*.
 */
#include <stdint.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct { char title[96]; } bootstr_t;
typedef struct { uint32_t guid1; uint16_t guid2, guid3; uint8_t guid4[8]; } guid_t;
typedef struct {
    uint32_t count;
    uint16_t bootorder[32];
    uint8_t attribute[32];
    uint32_t DeviceNumber[32];
    bootstr_t bootstr[32];
    guid_t guid[32];
} fwenv_t;
#pragma pack(pop)

static fwenv_t firmware;

/* Reads the BootOrder variable and the attributes of each option. */
int getfwenv(fwenv_t *fwenv)
{
    fwenv->count = firmware.count;
    memcpy(fwenv->bootorder, firmware.bootorder, sizeof firmware.bootorder);
    memcpy(fwenv->attribute, firmware.attribute, sizeof firmware.attribute);
    memcpy(fwenv->guid, firmware.guid, sizeof firmware.guid);
    return (int)firmware.count;
}

/* Reads the title of option index, and the disk it lives on when it has one. */
int getfwenvbootstr(int index, fwenv_t *fwenv)
{
    if (index < 0 || index >= 32)
        return 0;
    fwenv->bootstr[index] = firmware.bootstr[index];
    if (firmware.DeviceNumber[index] != 0xFFFFFFFFu)
        fwenv->DeviceNumber[index] = firmware.DeviceNumber[index];
    return 1;
}

/* Writes the BootOrder variable back. */
void setfwenv(const fwenv_t *fwenv)
{
    memcpy(firmware.bootorder, fwenv->bootorder, sizeof firmware.bootorder);
}

void stub_set_boot_option(int index, uint16_t number, const char *title, uint32_t disk)
{
    firmware.bootorder[index] = number;
    strncpy(firmware.bootstr[index].title, title, sizeof firmware.bootstr[index].title - 1);
    firmware.DeviceNumber[index] = disk;
    if ((uint32_t)index >= firmware.count)
        firmware.count = index + 1;
}
void stub_reset_boot(void) { memset(&firmware, 0, sizeof firmware); }
