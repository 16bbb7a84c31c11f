/*
 * Stand-in for the Kano3 device's native library (App_Data\HidDLL.dll), for running the model
 * off Windows. It is not the device: a "plugged in" device and its readings come from environment
 * variables (see README).
 *   KANO3_SERIAL        the device's serial number; unset means no device is plugged in
 *   KANO3_READINGS      the raw readings, comma-separated; the last one repeats
 *   KANO3_STUCK_OUTPUT  the output number that does not switch
 * Only the entry points that the model calls are exported.
 */
#include <stdlib.h>
#include <string.h>

static char *readings_seen;
static int reading_index;

unsigned char FindHID(void)
{
    return getenv("KANO3_SERIAL") ? 1 : 0;
}

/* The next reading of KANO3_READINGS; starts over when the variable changes. */
unsigned short GetADC(void)
{
    const char *readings = getenv("KANO3_READINGS");
    if (!readings)
        return 0;

    if (!readings_seen || strcmp(readings_seen, readings) != 0)
    {
        free(readings_seen);
        readings_seen = strdup(readings);
        reading_index = 0;
    }

    const char *reading = readings;
    for (int i = 0; i < reading_index; i++)
    {
        const char *comma = strchr(reading, ',');
        if (!comma)
            return (unsigned short)atoi(reading);
        reading = comma + 1;
    }

    if (strchr(reading, ','))
        reading_index++;
    return (unsigned short)atoi(reading);
}

unsigned char WriteIO(unsigned char output, unsigned char value)
{
    const char *stuck = getenv("KANO3_STUCK_OUTPUT");
    (void)value;
    return (stuck && atoi(stuck) == output) ? 0 : 1;
}

unsigned char GetSerialNumber(char *buffer)
{
    const char *serial = getenv("KANO3_SERIAL");
    if (!serial)
        return 0;

    strncpy(buffer, serial, 63);
    buffer[63] = '\0';
    return 1;
}
