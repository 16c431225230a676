/*
 * Stand-in for the Windows kernel32 private-profile (INI file) API, for Mono on
 * Linux: only the two calls that Telmetec.Ini.cls_INI makes,
 * GetPrivateProfileStringA and WritePrivateProfileStringA. Built to
 * libkernel32.so beside VocaBoek.exe; Mono finds it by the DllImport name.
 * It reads and writes real INI files as Windows does: [sections], key=value,
 * names compared without case, a default value, the returned length, a null
 * value deletes the key, a null key deletes the section. A backslash in the
 * file name is a folder separator.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct { char **v; int n; } lines_t;

static char *path_of(const char *file)
{
    char *p = strdup(file), *c;
    for (c = p; *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static void push(lines_t *l, const char *s)
{
    l->v = realloc(l->v, sizeof(char *) * (l->n + 1));
    l->v[l->n++] = strdup(s);
}

static lines_t load(const char *file)
{
    lines_t l = { NULL, 0 };
    char *p = path_of(file), buf[65536];
    FILE *f = fopen(p, "r");
    free(p);
    if (!f) return l;
    while (fgets(buf, sizeof buf, f)) {
        buf[strcspn(buf, "\r\n")] = 0;
        push(&l, buf);
    }
    fclose(f);
    return l;
}

static void release(lines_t *l)
{
    for (int i = 0; i < l->n; i++) free(l->v[i]);
    free(l->v);
}

/* Is line a section header, and which one? */
static int is_section(const char *line, const char *name)
{
    char tmp[65536], *t, *e;
    strncpy(tmp, line, sizeof tmp - 1);
    tmp[sizeof tmp - 1] = 0;
    t = trim(tmp);
    if (*t != '[' || !(e = strchr(t, ']'))) return 0;
    *e = 0;
    return name == NULL || strcasecmp(trim(t + 1), name) == 0;
}

/* If line is "key=value" for key, return the value (trimmed, in a static buffer). */
static char *key_value(const char *line, const char *key)
{
    static char tmp[65536];
    char *eq, *k, *v;
    strncpy(tmp, line, sizeof tmp - 1);
    tmp[sizeof tmp - 1] = 0;
    if (!(eq = strchr(tmp, '='))) return NULL;
    *eq = 0;
    k = trim(tmp);
    if (*k == ';' || strcasecmp(k, key) != 0) return NULL;
    v = trim(eq + 1);
    size_t n = strlen(v);
    if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
        v[n - 1] = 0;
        v++;
    }
    return v;
}

/* Index of the section's header, or -1; *end gets the first line after the section. */
static int find_section(lines_t *l, const char *section, int *end)
{
    int i, s = -1;
    for (i = 0; i < l->n; i++)
        if (is_section(l->v[i], section)) { s = i; break; }
    if (s < 0) return -1;
    for (i = s + 1; i < l->n && !is_section(l->v[i], NULL); i++) ;
    *end = i;
    return s;
}

static int copy_out(const char *s, char *ret, int size)
{
    int n = (int)strlen(s);
    if (size <= 0 || !ret) return 0;
    if (n > size - 1) n = size - 1;
    memcpy(ret, s, n);
    ret[n] = 0;
    return n;
}

int GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                             char *ret, int size, const char *file)
{
    lines_t l = load(file);
    int end, s, result = -1;
    char dbuf[65536];
    if (section && key && (s = find_section(&l, section, &end)) >= 0) {
        for (int i = s + 1; i < end; i++) {
            char *v = key_value(l.v[i], key);
            if (v) { result = copy_out(v, ret, size); break; }
        }
    }
    release(&l);
    if (result >= 0) return result;
    strncpy(dbuf, def ? def : "", sizeof dbuf - 1);
    dbuf[sizeof dbuf - 1] = 0;
    for (size_t n = strlen(dbuf); n > 0 && dbuf[n - 1] == ' '; n--) dbuf[n - 1] = 0;
    return copy_out(dbuf, ret, size);
}

int WritePrivateProfileStringA(const char *section, const char *key, const char *value,
                               const char *file)
{
    lines_t l = load(file), out = { NULL, 0 };
    int end = 0, s, i, done = 0, at = -1;
    char line[65536];
    if (!section) { release(&l); return 0; }
    s = find_section(&l, section, &end);
    for (i = 0; i < l.n; i++) {
        if (s >= 0 && i == end) at = out.n;
        if (s >= 0 && !key && i >= s && i < end) continue;        /* null key: delete the section */
        if (s >= 0 && i > s && i < end && key && key_value(l.v[i], key)) {
            done = 1;
            if (!value) continue;                                  /* null value: delete the key */
            snprintf(line, sizeof line, "%s=%s", key, value);
            push(&out, line);
            continue;
        }
        push(&out, l.v[i]);
    }
    if (key && value && !done) {
        snprintf(line, sizeof line, "%s=%s", key, value);
        if (s < 0) {
            char head[65536];
            if (out.n > 0 && out.v[out.n - 1][0] != 0) push(&out, "");
            snprintf(head, sizeof head, "[%s]", section);
            push(&out, head);
            push(&out, line);
        } else {
            if (at < 0) at = out.n;
            while (at > 0 && strspn(out.v[at - 1], " \t") == strlen(out.v[at - 1])) at--;   /* before the section's blank lines */
            push(&out, "");
            free(out.v[out.n - 1]);
            memmove(out.v + at + 1, out.v + at, sizeof(char *) * (out.n - 1 - at));
            out.v[at] = strdup(line);
        }
    }
    char *p = path_of(file);
    FILE *f = fopen(p, "w");
    free(p);
    if (f) {
        for (i = 0; i < out.n; i++) fprintf(f, "%s\n", out.v[i]);
        fclose(f);
    }
    release(&l);
    release(&out);
    return f != NULL;
}
