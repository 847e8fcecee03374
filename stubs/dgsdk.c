/* dgsdk.c: a stand-in for the native library dgsdk.dll that the six samples load; the real one
   can't be had here. Written from the samples' calls: generators of values (a mask counter, a
   list, the lines of a file, the first column of an Access table read with libmdb, number
   sequences) and a reader of project files. Every string returned is malloc'ed: .NET frees it. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <mdbtools.h>

typedef struct {
  int owns;                  /* v and its strings belong to this object */
  char **v;                  /* values, or the lines of a project; a rule or an item points into them */
  int n, pos;                /* number of values; calls made so far */
  char *mask, *syms;         /* current value of a mask; per position 'A', 'a' or 0 */
  int start, step, each, cycle;
} Obj;

#define MAXH 4096
static Obj *objs[MAXH];
static char err[512];

static Obj *get(int h) { return h > 0 && h < MAXH ? objs[h] : NULL; }

static void release(Obj *o) {
  if (o->owns) {
    for (int i = 0; i < o->n; i++) free(o->v[i]);
    free(o->v);
  }
  free(o->mask);
  free(o->syms);
  free(o);
}

static int put(Obj *o) {
  for (int h = 1; h < MAXH; h++)
    if (!objs[h]) { objs[h] = o; return h; }
  release(o);
  return 0;
}

static Obj *owner(void) { Obj *o = calloc(1, sizeof(Obj)); o->owns = 1; return o; }

static void add(Obj *o, const char *s) {
  o->v = realloc(o->v, (o->n + 1) * sizeof(char *));
  o->v[o->n++] = strdup(s);
}

/* A generator with values gets a handle; one without gives 0. */
static int keep(Obj *o) {
  if (o->n > 0) return put(o);
  release(o);
  return 0;
}

/* The next value in order, or one at random. */
static char *draw(int h, int sequentially) {
  static int seeded;
  Obj *o = get(h);
  if (!o || o->n == 0) return NULL;
  if (!seeded) { srand(time(NULL)); seeded = 1; }
  return strdup(o->v[sequentially ? o->pos++ % o->n : rand() % o->n]);
}

/* Adds the file's lines, line ends stripped and empty lines skipped; -1 when it can't be opened. */
static int read_lines(const char *path, Obj *o) {
  FILE *f = fopen(path, "r");
  char *line = NULL;
  size_t size = 0;
  if (!f) return -1;
  while (getline(&line, &size, f) != -1) {
    line[strcspn(line, "\r\n")] = 0;
    if (*line) add(o, line);
  }
  free(line);
  fclose(f);
  return o->n;
}

void CloseH(int h) {
  Obj *o = get(h);
  if (o) { release(o); objs[h] = NULL; }
}

int InitMask(const char *mask) {
  Obj *o = owner();
  int len = 0;
  char *end;
  for (const char *p = mask; *p; p++) {
    int times = 1;
    char c = *p;
    if (c == '{') {
      long n = strtol(p + 1, &end, 10);
      if (len == 0 || end == p + 1 || *end != '}' || n < 1) { release(o); return 0; }
      c = o->mask[len - 1];
      times = n - 1;
      p = end;
    }
    o->mask = realloc(o->mask, len + times + 1);
    o->syms = realloc(o->syms, len + times + 1);
    for (; times > 0; times--, len++) {
      o->mask[len] = c;
      o->syms[len] = c == 'A' || c == 'a' ? c : 0;
    }
  }
  if (len == 0) { release(o); return 0; }
  o->mask[len] = 0;
  return put(o);
}

char *MaskValue(int h) {
  Obj *o = get(h);
  if (!o || !o->mask) return NULL;
  char *value = strdup(o->mask);
  for (int i = strlen(o->mask) - 1; i >= 0; i--) {
    if (!o->syms[i]) continue;
    if (o->mask[i] < o->syms[i] + 25) { o->mask[i]++; break; }
    o->mask[i] = o->syms[i];
  }
  return value;
}

int InitList(int count, char **list) {
  Obj *o = owner();
  for (int i = 0; i < count; i++) add(o, list[i]);
  return keep(o);
}

char *ListValue(int h, int sequentially) { return draw(h, sequentially); }

int InitFile(const char *path) {
  Obj *o = owner();
  read_lines(path, o);
  return keep(o);
}

char *FileValue(int h, int sequentially) { return draw(h, sequentially); }

int InitLibrary(const char *library, const char *item) {
  MdbHandle *mdb = mdb_open(library, MDB_NOFLAGS);
  MdbTableDef *table = mdb ? mdb_read_table_by_name(mdb, (char *)item, MDB_TABLE) : NULL;
  Obj *o = owner();
  static char value[MDB_BIND_SIZE];
  int len;
  if (table) {
    mdb_read_columns(table);
    mdb_rewind_table(table);
    if (table->num_cols > 0 && mdb_bind_column(table, 1, value, &len) != -1)
      while (mdb_fetch_row(table)) add(o, value);
    mdb_free_tabledef(table);
  }
  if (mdb) mdb_close(mdb);
  return keep(o);
}

char *LibraryValue(int h, int sequentially) { return draw(h, sequentially); }

int InitIncremental(int start, int step, int useEach, int cycleLength) {
  Obj *o = owner();
  o->start = start;
  o->step = step;
  o->each = useEach > 0 ? useEach : 1;
  o->cycle = cycleLength;
  return put(o);
}

char *IncrementalValue(int h) {
  Obj *o = get(h);
  char text[16];
  if (!o) return NULL;
  int k = o->pos++ / o->each;
  if (o->cycle > 0) k %= o->cycle;
  snprintf(text, sizeof text, "%d", o->start + k * o->step);
  return strdup(text);
}

/* A project keeps the file's lines; a line "[Name]" starts a rule, the lines after it are its items. */
int LoadProject(const char *file) {
  Obj *o = owner();
  if (read_lines(file, o) < 0) {
    snprintf(err, sizeof err, "cannot open %s: %s", file, strerror(errno));
    release(o);
    return 0;
  }
  if (o->n > 0 && o->v[0][0] != '[') {
    snprintf(err, sizeof err, "column '%s' before any rule", o->v[0]);
    release(o);
    return 0;
  }
  return put(o);
}

int nRules(int p) {
  Obj *o = get(p);
  int rules = 0;
  for (int i = 0; o && i < o->n; i++) rules += o->v[i][0] == '[';
  return rules;
}

/* A handle for part of a project: `lines` lines from `first`, owned by the project. */
static int view(char **first, int lines) {
  Obj *o = calloc(1, sizeof(Obj));
  o->v = first;
  o->n = lines;
  return put(o);
}

int GetRule(int p, int order) {
  Obj *o = get(p);
  for (int i = 0, rule = -1; o && i < o->n; i++) {
    if (o->v[i][0] == '[' && ++rule == order) {
      int items = 0;
      while (i + 1 + items < o->n && o->v[i + 1 + items][0] != '[') items++;
      return view(o->v + i, items);
    }
  }
  snprintf(err, sizeof err, "no rule #%d in project %d", order, p);
  return 0;
}

char *GetRuleProperty(int r, int property) {
  Obj *o = get(r);
  if (!o || property != 1) return NULL;
  return strndup(o->v[0] + 1, strcspn(o->v[0] + 1, "]"));
}

int nRuleItems(int r) { Obj *o = get(r); return o ? o->n : 0; }

int GetRuleItem(int r, int order) {
  Obj *o = get(r);
  if (o && order >= 0 && order < o->n) return view(o->v + 1 + order, 1);
  snprintf(err, sizeof err, "no item #%d in rule %d", order, r);
  return 0;
}

char *GetItemProperty(int i, int property) {
  Obj *o = get(i);
  return o && property == 1 ? strdup(o->v[0]) : NULL;
}

void CloseProject(int p) { CloseH(p); }
void CloseRule(int r) { CloseH(r); }
void CloseItem(int i) { CloseH(i); }

char *GetError(int h) { return strdup(err); }
