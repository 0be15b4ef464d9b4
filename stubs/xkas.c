/*
 * Stand-in for the SNES assembler xkas/asar (Windows programs that can't be had here).
 * Run like them: xkas "file.asm" "rom". It assembles only the subset SMART's projects and tests use:
 *   org $XXXXXX            SNES address (LoROM) of the next byte
 *   db/dw/dl v, v, ...     1/2/3-byte little-endian values, $hex or decimal
 * and `;` comments, written into the ROM file at the LoROM offset. Other lines are reported as errors
 * (exit code 1) and skipped. The build compiles it with gcc into `xkas.exe` beside SMART.exe.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Reads one $hex or decimal value at *p; returns 0 if there is none. */
static int value(char **p, long *v)
{
    char *s = *p, *end;
    while (isspace((unsigned char)*s))
        s++;
    int hex = *s == '$';
    if (hex)
        s++;
    if (!isxdigit((unsigned char)*s))
        return 0;
    *v = strtol(s, &end, hex ? 16 : 10);
    *p = end;
    return 1;
}

int main(int argc, char **argv)
{
    if (argc != 3)
    {
        fprintf(stderr, "usage: xkas file.asm rom\n");
        return 1;
    }
    FILE *in = fopen(argv[1], "r");
    FILE *rom = fopen(argv[2], "r+b");
    if (!in || !rom)
    {
        fprintf(stderr, "error: cannot open %s\n", in ? argv[2] : argv[1]);
        return 1;
    }
    char line[1024];
    long pc = -1, v;
    int n = 0, errors = 0;
    while (fgets(line, sizeof line, in))
    {
        n++;
        line[strcspn(line, "\r\n")] = 0;
        char *p = strchr(line, ';');
        if (p)
            *p = 0;
        for (p = line; isspace((unsigned char)*p); p++)
            ;
        if (!*p)
            continue;
        int size = 0;
        if (!strncasecmp(p, "org", 3) && isspace((unsigned char)p[3]))
        {
            p += 3;
            if (value(&p, &v))
            {
                pc = ((v & 0x7F0000) >> 1) | (v & 0x7FFF);
                continue;
            }
        }
        else if (isspace((unsigned char)p[2]) && pc >= 0)
            size = !strncasecmp(p, "db", 2) ? 1 : !strncasecmp(p, "dw", 2) ? 2 : !strncasecmp(p, "dl", 2) ? 3 : 0;
        int ok = size > 0;
        for (p += 2; ok; p++)
        {
            if (!(ok = value(&p, &v)))
                break;
            fseek(rom, pc, SEEK_SET);
            for (int i = 0; i < size; i++)
                fputc((int)(v >> (8 * i)) & 0xFF, rom);
            pc += size;
            while (isspace((unsigned char)*p))
                p++;
            if (*p != ',')
            {
                ok = !*p;
                break;
            }
        }
        if (!ok)
        {
            fprintf(stderr, "%s:%d: error: %s\n", argv[1], n, line);
            errors++;
        }
    }
    fclose(in);
    fclose(rom);
    return errors ? 1 : 0;
}
