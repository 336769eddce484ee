/* Stand-in for the Windows kernel32 private-profile (INI file) calls that part 024 makes
 * through P/Invoke with CharSet.Unicode: GetPrivateProfileString and WritePrivateProfileString.
 * Mono loads this library as "kernel32" (libkernel32.so). Strings come in as UTF-16 and the
 * files are read and written as UTF-8 text; sections and keys match without regard to case. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <stdint.h>

typedef uint16_t wchar16;

/* UTF-16 (BMP and surrogate pairs) to a new UTF-8 string; NULL stays NULL. */
static char *to_utf8(const wchar16 *s)
{
    size_t n = 0, i = 0, o = 0;
    char *r;
    if (!s) return NULL;
    while (s[n]) n++;
    r = malloc(n * 4 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) { c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00); }
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = 0xC0 | (c >> 6); r[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { r[o++] = 0xE0 | (c >> 12); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
        else { r[o++] = 0xF0 | (c >> 18); r[o++] = 0x80 | ((c >> 12) & 0x3F); r[o++] = 0x80 | ((c >> 6) & 0x3F); r[o++] = 0x80 | (c & 0x3F); }
    }
    r[o] = 0;
    return r;
}

/* UTF-8 into a UTF-16 buffer of size units (always terminated); returns the units written. */
static int from_utf8(const char *s, wchar16 *out, int size)
{
    int o = 0;
    const unsigned char *p = (const unsigned char *)s;
    if (size <= 0) return 0;
    while (*p && o < size - 1) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = ((c & 0x07) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p += 1; }
        if (c >= 0x10000) {
            if (o + 2 >= size) break;
            c -= 0x10000; out[o++] = 0xD800 + (c >> 10); out[o++] = 0xDC00 + (c & 0x3FF);
        } else out[o++] = (wchar16)c;
    }
    out[o] = 0;
    return o;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* The file as lines (without line ends); NULL-terminated array; count in *n. */
static char **read_lines(const char *path, int *n)
{
    FILE *f = fopen(path, "rb");
    char **lines = malloc(sizeof(char *));
    char buf[4096];
    *n = 0;
    if (f) {
        while (fgets(buf, sizeof buf, f)) {
            size_t l = strlen(buf);
            while (l && (buf[l - 1] == '\n' || buf[l - 1] == '\r')) buf[--l] = 0;
            lines = realloc(lines, sizeof(char *) * (*n + 2));
            lines[(*n)++] = strdup(buf);
        }
        fclose(f);
    }
    lines[*n] = NULL;
    return lines;
}

static void free_lines(char **lines, int n)
{
    int i;
    for (i = 0; i < n; i++) free(lines[i]);
    free(lines);
}

/* Is line a section header named section? */
static int is_section(const char *line, const char *section)
{
    char tmp[4096], *t, *e;
    strncpy(tmp, line, sizeof tmp - 1); tmp[sizeof tmp - 1] = 0;
    t = trim(tmp);
    if (*t != '[') return 0;
    e = strchr(t, ']');
    if (!e) return 0;
    *e = 0;
    return section ? strcasecmp(trim(t + 1), section) == 0 : 1;
}

/* If line is "key=value" for key, returns a pointer into line at the value, else NULL. */
static const char *key_value(const char *line, const char *key)
{
    const char *eq = strchr(line, '=');
    char tmp[4096], *k;
    size_t l;
    if (!eq) return NULL;
    l = (size_t)(eq - line);
    if (l >= sizeof tmp) return NULL;
    memcpy(tmp, line, l); tmp[l] = 0;
    k = trim(tmp);
    if (strcasecmp(k, key) != 0) return NULL;
    eq++;
    while (isspace((unsigned char)*eq)) eq++;
    return eq;
}

static int get_profile(const wchar16 *section, const wchar16 *key, const wchar16 *def, wchar16 *ret, int size, const wchar16 *file)
{
    char *sec = to_utf8(section), *k = to_utf8(key), *path = to_utf8(file), *value = NULL;
    int n = 0, i, in = 0, written;
    char **lines = (sec && k && path) ? read_lines(path, &n) : NULL;
    for (i = 0; lines && i < n && !value; i++) {
        if (is_section(lines[i], NULL)) in = is_section(lines[i], sec);
        else if (in) {
            const char *v = key_value(lines[i], k);
            if (v) { value = strdup(v); trim(value); }
        }
    }
    if (value) written = from_utf8(value, ret, size);
    else {
        char *d = to_utf8(def);
        written = from_utf8(d ? d : "", ret, size);
        free(d);
    }
    if (lines) free_lines(lines, n);
    free(value); free(sec); free(k); free(path);
    return written;
}

static int write_profile(const wchar16 *section, const wchar16 *key, const wchar16 *val, const wchar16 *file)
{
    char *sec = to_utf8(section), *k = to_utf8(key), *v = to_utf8(val), *path = to_utf8(file);
    int n = 0, i, in = 0, secline = -1, lastline = -1, keyline = -1, ok = 0;
    char **lines;
    FILE *f;
    if (!sec || !path) goto done;
    lines = read_lines(path, &n);
    for (i = 0; i < n; i++) {
        if (is_section(lines[i], NULL)) {
            in = is_section(lines[i], sec);
            if (in && secline < 0) { secline = i; lastline = i; }
        } else if (in && secline >= 0) {
            if (strlen(trim(lines[i])) > 0) lastline = i;
            if (k && keyline < 0 && key_value(lines[i], k)) keyline = i;
        }
    }
    f = fopen(path, "wb");
    if (f) {
        for (i = 0; i < n; i++) {
            if (!k && secline >= 0 && i >= secline && i <= lastline) continue;   /* NULL key: drop the section */
            if (i == keyline) { if (v) fprintf(f, "%s=%s\n", k, v); continue; } /* NULL value: drop the key */
            fprintf(f, "%s\n", lines[i]);
            if (i == lastline && keyline < 0 && k && v) fprintf(f, "%s=%s\n", k, v);
        }
        if (secline < 0 && k && v) fprintf(f, "[%s]\n%s=%s\n", sec, k, v);
        fclose(f);
        ok = 1;
    }
    free_lines(lines, n);
done:
    free(sec); free(k); free(v); free(path);
    return ok;
}

int GetPrivateProfileString(const wchar16 *s, const wchar16 *k, const wchar16 *d, wchar16 *r, int n, const wchar16 *f) { return get_profile(s, k, d, r, n, f); }
int GetPrivateProfileStringW(const wchar16 *s, const wchar16 *k, const wchar16 *d, wchar16 *r, int n, const wchar16 *f) { return get_profile(s, k, d, r, n, f); }
int WritePrivateProfileString(const wchar16 *s, const wchar16 *k, const wchar16 *v, const wchar16 *f) { return write_profile(s, k, v, f); }
int WritePrivateProfileStringW(const wchar16 *s, const wchar16 *k, const wchar16 *v, const wchar16 *f) { return write_profile(s, k, v, f); }
