/* Stand-in for Lunar Compress.dll (a Windows DLL that cannot be had here):
 * a small replacement written for SMART, built by SMART.csproj with gcc into
 * a shared object named 'Lunar Compress.dll' that Mono loads through
 * DllImport. Only the calls SMART makes, only format 4 (Super Metroid's LZ5).
 *
 * LZ5 block header h (0xFF ends the data):
 *   h>>5 in 0..6: command h>>5, length (h&0x1F)+1
 *   h>>5 == 7   : command (h>>2)&7, length ((h&3)<<8 | next byte)+1
 * Commands: 0 literal, 1 byte fill, 2 word fill, 3 increasing fill,
 * 4 copy from absolute output offset (LE16), 5 same XOR 0xFF,
 * 6 copy from pos-d (1 byte d), 7 (long header only) same XOR 0xFF.
 * The encoder is greedy and emits commands 0-4 and 6 only. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint8_t u8;
typedef uint32_t u32;

static u8 *rom;      /* copy of the opened image */
static u32 romsize;

int LunarCloseFile(void)
{
    free(rom);
    rom = NULL;
    romsize = 0;
    return 1;
}

int LunarOpenRAMFile(const void *data, u32 mode, u32 size)
{
    (void)mode;
    LunarCloseFile();
    if (!data || !size || !(rom = malloc(size))) return 0;
    memcpy(rom, data, size);
    romsize = size;
    return 1;
}

/* Path may arrive as narrow chars or as UTF-16 (low bytes are kept). */
int LunarOpenFile(const char *file, u32 mode)
{
    char path[4096];
    size_t n = 0;
    int wide = file && file[0] && !file[1];
    FILE *f;
    long len;
    (void)mode;
    if (!file) return 0;
    while (n < sizeof path - 1 && (wide ? (file[2 * n] || file[2 * n + 1]) : file[n] != 0)) {
        path[n] = wide ? file[2 * n] : file[n];
        n++;
    }
    path[n] = 0;
    LunarCloseFile();
    if (!(f = fopen(path, "rb"))) return 0;
    if (fseek(f, 0, SEEK_END) == 0 && (len = ftell(f)) > 0 && fseek(f, 0, SEEK_SET) == 0 &&
        (rom = malloc((size_t)len)) && fread(rom, 1, (size_t)len, f) == (size_t)len)
        romsize = (u32)len;
    else
        LunarCloseFile();
    fclose(f);
    return rom != NULL;
}

u32 LunarDecompress(u8 *dst, u32 start, u32 max, u32 fmt, u32 fmt2, u32 *last)
{
    u32 p = start, o = 0, len, i, cmd, off;
    u8 h, a, b, x;
    (void)fmt2;
    if (!rom || !dst || fmt != 4 || start >= romsize) return 0;
#define IN(v) do { if (p >= romsize) return 0; (v) = rom[p++]; } while (0)
    for (;;) {
        IN(h);
        if (h == 0xFF) break;
        if (h >> 5 == 7) {
            IN(a);
            cmd = (h >> 2) & 7;
            len = ((u32)(h & 3) << 8 | a) + 1;
        } else {
            cmd = h >> 5;
            len = (h & 0x1Fu) + 1;
        }
        if (o + len > max) return 0;
        switch (cmd) {
        case 0: for (i = 0; i < len; i++) IN(dst[o + i]); break;
        case 1: IN(a); memset(dst + o, a, len); break;
        case 2: IN(a); IN(b); for (i = 0; i < len; i++) dst[o + i] = (i & 1) ? b : a; break;
        case 3: IN(a); for (i = 0; i < len; i++) dst[o + i] = (u8)(a + i); break;
        default:
            if (cmd < 6) { IN(a); IN(b); off = (u32)b << 8 | a; if (off >= o) return 0; }
            else { IN(a); if (a == 0 || a > o) return 0; off = o - a; }
            x = (cmd == 5 || cmd == 7) ? 0xFF : 0;
            for (i = 0; i < len; i++) dst[o + i] = dst[off + i] ^ x;
        }
        o += len;
    }
#undef IN
    if (last) *last = p;
    return o;
}

/* ---- encoder ---- */
static u8 *od;
static u32 on, omax;
static int oerr;

static void put(u32 v)
{
    if (on < omax) od[on++] = (u8)v; else oerr = 1;
}

static void hdr(u32 cmd, u32 len)
{
    if (len <= 32) put(cmd << 5 | (len - 1));
    else { put(0xE0 | cmd << 2 | (len - 1) >> 8); put((len - 1) & 0xFF); }
}

static void lits(const u8 *s, u32 from, u32 to)
{
    while (from < to) {
        u32 n = to - from > 1024 ? 1024 : to - from;
        hdr(0, n);
        while (n--) put(s[from++]);
    }
}

#define HBITS 15
#define DEPTH 128
#define HASH(s, i) (((u32)(s)[i] << 16 | (u32)(s)[(i) + 1] << 8 | (s)[(i) + 2]) * 2654435761u >> (32 - HBITS))

u32 LunarRecompress(const u8 *s, u8 *d, u32 n, u32 max, u32 fmt, u32 fmt2)
{
    int32_t *head, *prev, j;
    u32 i = 0, lit = 0, L, lim, bl, bcmd, barg, depth, k;
    int gain, bgain;
    (void)fmt2;
    if (!s || !d || !n || fmt != 4) return 0;
    head = malloc(sizeof *head << HBITS);
    prev = malloc(sizeof *prev * n);
    if (!head || !prev) { free(head); free(prev); return 0; }
    memset(head, 0xFF, sizeof *head << HBITS);   /* all -1 */
    od = d; on = 0; omax = max; oerr = 0;
#define TRY(c, len, cost, arg) do { gain = (int)(len) - (int)(cost) - ((len) > 32); \
        if (gain > bgain) { bgain = gain; bl = (len); bcmd = (c); barg = (arg); } } while (0)
    while (i < n) {
        lim = n - i > 1024 ? 1024 : n - i;
        bgain = lit ? 1 : 0; bl = 0; bcmd = 0; barg = 0;
        for (L = 1; L < lim && s[i + L] == s[i]; L++) ;
        TRY(1, L, 2, 0);
        for (L = 1; L < lim && s[i + L] == s[i + (L & 1)]; L++) ;
        TRY(2, L, 3, 0);
        for (L = 1; L < lim && s[i + L] == (u8)(s[i] + L); L++) ;
        TRY(3, L, 2, 0);
        if (i + 2 < n)
            for (j = head[HASH(s, i)], depth = DEPTH; j >= 0 && depth; j = prev[j], depth--) {
                if (j > 0xFFFF) continue;
                for (L = 0; L < lim && s[j + L] == s[i + L]; L++) ;
                if (i - (u32)j <= 255) TRY(6, L, 2, (u32)j);
                else TRY(4, L, 3, (u32)j);
                if (L == lim) break;
            }
        if (!bl) { bl = 1; lit++; }
        else {
            lits(s, i - lit, i);
            lit = 0;
            hdr(bcmd, bl);
            switch (bcmd) {
            case 1: case 3: put(s[i]); break;
            case 2: put(s[i]); put(s[i + 1]); break;
            case 4: put(barg & 0xFF); put(barg >> 8); break;
            default: put(i - barg); break;
            }
        }
        for (k = i + bl; i < k; i++)            /* index the positions passed */
            if (i + 2 < n) { u32 h = HASH(s, i); prev[i] = head[h]; head[h] = (int32_t)i; }
    }
#undef TRY
    lits(s, n - lit, n);
    put(0xFF);
    free(head);
    free(prev);
    return oerr ? 0 : on;
}
