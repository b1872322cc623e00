/* Stand-in for Windows System Restore (srclient.dll), built as libsrclient.so. SRSetRestorePointW
   records each call as a line "sequence event type description" in restorepoints.log in the
   folder $STUBS_OUT. BEGIN_SYSTEM_CHANGE (100) starts a restore point with the next sequence
   number; any other event keeps the sequence number it is given. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

#pragma pack(push, 1)
typedef struct
{
    int32_t dwEventType;
    int32_t dwRestorePtType;
    int64_t llSequenceNumber;
    uint16_t szDescription[256];
} RESTOREPOINTINFOW;

typedef struct
{
    int32_t nStatus;
    int64_t llSequenceNumber;
} STATEMGRSTATUS;
#pragma pack(pop)

int SRSetRestorePointW(RESTOREPOINTINFOW *info, STATEMGRSTATUS *status)
{
    char path[4096], line[1024];
    long long seq = 0;
    int i;
    FILE *f;
    snprintf(path, sizeof path, "%s/restorepoints.log", getenv("STUBS_OUT"));
    if ((f = fopen(path, "r")))
    {
        while (fgets(line, sizeof line, f))
            sscanf(line, "%lld", &seq);
        fclose(f);
    }
    seq = info->dwEventType == 100 ? seq + 1 : info->llSequenceNumber;
    if (!(f = fopen(path, "a")))
        return 0;
    fprintf(f, "%lld %d %d ", seq, info->dwEventType, info->dwRestorePtType);
    for (i = 0; i < 256 && info->szDescription[i]; i++)
        fputc(info->szDescription[i] < 128 ? info->szDescription[i] : '?', f);
    fputc('\n', f);
    fclose(f);
    status->nStatus = 0;
    status->llSequenceNumber = seq;
    return 1;
}
