/*
 * Stand-in for the native ArionGlobals.dll of the machine software (not in the project): the
 * globals library that hands the text, unit, registry, observer, calibrator, progress, module and
 * logger managers to the managed code (BasicCLRLib GlobalsDLL.cs, class ArionGlobals).
 * Here no manager exists: every getter leaves its out-value empty (NULL), setters and releases
 * keep nothing. DllLogMsg writes module, file, line and message as one line to the file named by
 * the environment variable ARIONGLOBALS_LOG (appended), else to stderr.
 * Built by BasicCLRLib.csproj with gcc on non-Windows hosts.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define EXPORT __attribute__((visibility("default")))

/* Writes a BSTR (UTF-16, NUL-terminated) as UTF-8; line breaks become blanks to keep one line. */
static void write_bstr(FILE *out, const uint16_t *s)
{
    if (s == NULL)
        return;
    for (; *s != 0; ++s) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
            ++s;
        }
        if (c == '\r' || c == '\n')
            c = ' ';
        if (c < 0x80) {
            fputc((int)c, out);
        } else if (c < 0x800) {
            fputc(0xC0 | (c >> 6), out);
            fputc(0x80 | (c & 0x3F), out);
        } else if (c < 0x10000) {
            fputc(0xE0 | (c >> 12), out);
            fputc(0x80 | ((c >> 6) & 0x3F), out);
            fputc(0x80 | (c & 0x3F), out);
        } else {
            fputc(0xF0 | (c >> 18), out);
            fputc(0x80 | ((c >> 12) & 0x3F), out);
            fputc(0x80 | ((c >> 6) & 0x3F), out);
            fputc(0x80 | (c & 0x3F), out);
        }
    }
}

EXPORT void DllLogMsg(int module, const uint16_t *file, int line, const uint16_t *msg)
{
    const char *path = getenv("ARIONGLOBALS_LOG");
    FILE *out = (path != NULL && *path != '\0') ? fopen(path, "a") : NULL;
    FILE *dest = out != NULL ? out : stderr;

    fprintf(dest, "module %d, ", module);
    write_bstr(dest, file);
    fprintf(dest, "(%d): ", line);
    write_bstr(dest, msg);
    fputc('\n', dest);

    if (out != NULL)
        fclose(out);
    else
        fflush(stderr);
}

/* Getters: no manager here, the out-value stays empty. */
EXPORT void DllGetUnitMgr(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetArionRegistry(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetObserver(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetCalibrator(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetTextMgr(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetProgressMgr(void **pp, int create) { (void)create; if (pp) *pp = NULL; }
EXPORT void DllGetModuleMgr_InterOp(void **pp) { if (pp) *pp = NULL; }
EXPORT void DllGetLogger(void **pp) { if (pp) *pp = NULL; }

/* Setters and releases: nothing is held, so nothing is kept or released. */
EXPORT void DllSetUnitMgr(void *p, int ignore) { (void)p; (void)ignore; }
EXPORT void DllSetTextMgr(void *p, int ignore) { (void)p; (void)ignore; }
EXPORT void DllSetLogger(void *p) { (void)p; }
EXPORT void DllReleaseUnitMgr(int ignore) { (void)ignore; }
EXPORT void DllReleaseArionRegistry(int ignore) { (void)ignore; }
EXPORT void DllReleaseTextMgr(int ignore) { (void)ignore; }
EXPORT void DllReleaseLogger(void) { }
EXPORT void DllReleaseGlobalsUI(void) { }
