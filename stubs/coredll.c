/* Stand-in for coredll, the system library of the Windows CE handheld. It holds only the
   functions the program calls, so that they run on a desktop. The battery level comes from
   the environment variable MELVETRO_BATTERY (percent, 100 when unset). */
#include <stdlib.h>
#include <string.h>

typedef struct
{
    unsigned char ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
    unsigned int BatteryLifeTime, BatteryFullLifeTime;
    unsigned char Reserved2, BackupBatteryFlag, BackupBatteryLifePercent, Reserved3;
    unsigned int BackupBatteryLifeTime, BackupBatteryFullLifeTime;
} SYSTEM_POWER_STATUS_EX;

unsigned int GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX *status, int update)
{
    const char *level = getenv("MELVETRO_BATTERY");
    memset(status, 0, sizeof *status);
    status->ACLineStatus = 0;
    status->BatteryLifePercent = (unsigned char)(level ? atoi(level) : 100);
    status->BackupBatteryLifePercent = 100;
    return 1;
}

/* The desktop has no idle timer that would put it to sleep. */
void SystemIdleTimerReset(void)
{
}

/* Window styles: a desktop window has no CE extended style to keep. */
int GetWindowLong(void *window, int index)
{
    return 0;
}

int SetWindowLong(void *window, int index, int value)
{
    return 0;
}
