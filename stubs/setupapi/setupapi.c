/*
 * Stand-in for the Windows SetupAPI device tree (setupapi.dll), built as libsetupapi.so so that
 * Mono resolves the library's DllImport("setupapi.dll") to it. It is not Windows' device manager:
 * it serves a device tree read from the text file that SETUPAPI_TREE names, one device a line,
 * its fields separated by tabs:
 *
 *     instance path  parent instance path  class name  friendly name  state
 *
 * state is "present", "not present" or "disabled"; an empty parent (or "-") makes a root device.
 * Blank lines and lines starting with ';' are skipped. The file is read each time a device set is
 * made. A device's DevInst is its line's place among the devices, counted from 1. Class GUIDs are
 * this stand-in's own, made from the class field without case; a class field "name,tag" puts the
 * device in another class of the same name, as when two installed classes share a name. Only the
 * calls that the library makes are here; strings are 8-bit, as Mono marshals them on Linux.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define DIGCF_PRESENT 0x2
#define DIGCF_ALLCLASSES 0x4
#define SPDRP_CLASS 7
#define SPDRP_FRIENDLYNAME 12
#define REG_SZ 1
#define CR_SUCCESS 0x0
#define CR_NO_SUCH_DEVNODE 0xD
#define CR_BUFFER_SMALL 0x1A
#define DN_DRIVER_LOADED 0x2
#define DN_STARTED 0x8
#define DN_HAS_PROBLEM 0x400
#define CM_PROB_DISABLED 22

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

typedef struct {
	uint32_t cbSize;
	GUID ClassGuid;
	uint32_t DevInst;
	uintptr_t Reserved;
} SP_DEVINFO_DATA;

enum state { PRESENT, NOT_PRESENT, DISABLED };

typedef struct {
	char *path, *parent, *cls, *key, *name;
	enum state state;
} device;

typedef struct {
	int count;
	uint32_t inst[];
} device_set;

static device *tree;
static int tree_count;

static void class_guid(const char *name, GUID *guid)
{
	/* FNV-1a over the lower-case name, stretched to 16 bytes */
	uint64_t h1 = 1469598103934665603ULL, h2 = 1099511628211ULL;
	for (const char *p = name; *p; p++) {
		h1 = (h1 ^ (unsigned char)tolower((unsigned char)*p)) * 1099511628211ULL;
		h2 = (h2 ^ h1) * 1469598103934665603ULL;
	}
	memcpy(guid, &h1, 8);
	memcpy((char *)guid + 8, &h2, 8);
}

static void free_tree(void)
{
	for (int i = 0; i < tree_count; i++) {
		free(tree[i].path);
		free(tree[i].parent);
		free(tree[i].cls);
		free(tree[i].key);
		free(tree[i].name);
	}
	free(tree);
	tree = NULL;
	tree_count = 0;
}

static char *field(char **line)
{
	char *start = *line, *tab = strchr(start, '\t');
	if (tab) {
		*tab = '\0';
		*line = tab + 1;
	} else {
		*line = start + strlen(start);
	}
	return strdup(start);
}

static int load_tree(void)
{
	const char *file = getenv("SETUPAPI_TREE");
	FILE *f = file ? fopen(file, "r") : NULL;
	if (!f)
		return 0;
	free_tree();
	char buf[2048];
	while (fgets(buf, sizeof buf, f)) {
		buf[strcspn(buf, "\r\n")] = '\0';
		if (buf[0] == '\0' || buf[0] == ';')
			continue;
		char *line = buf;
		tree = realloc(tree, (tree_count + 1) * sizeof *tree);
		device *d = &tree[tree_count++];
		d->path = field(&line);
		d->parent = field(&line);
		d->key = field(&line);
		d->cls = strdup(d->key);
		d->cls[strcspn(d->cls, ",")] = '\0';
		d->name = field(&line);
		char *state = field(&line);
		d->state = strcmp(state, "not present") == 0 ? NOT_PRESENT
			 : strcmp(state, "disabled") == 0 ? DISABLED : PRESENT;
		free(state);
		if (strcmp(d->parent, "-") == 0)
			d->parent[0] = '\0';
	}
	fclose(f);
	return 1;
}

static device *find(uint32_t inst)
{
	if (!tree && !load_tree())
		return NULL;
	return (inst >= 1 && inst <= (uint32_t)tree_count) ? &tree[inst - 1] : NULL;
}

/* A device in the devnode tree: Windows keeps no node for hardware that is not attached. */
static device *find_node(uint32_t inst)
{
	device *d = find(inst);
	return (d && d->state != NOT_PRESENT) ? d : NULL;
}

static int copy_string(const char *s, char *buf, uint32_t size, uint32_t *required)
{
	uint32_t len = strlen(s) + 1;
	if (required)
		*required = len;
	if (!buf || size < len)
		return 0;
	memcpy(buf, s, len);
	return 1;
}

/* The GUID of each class that the name stands for, in the order the tree first shows them; a name
 * that no device has still gets its own. Too small a list fails, as on Windows. */
int SetupDiClassGuidsFromName(const char *name, GUID *list, uint32_t size, uint32_t *required)
{
	const char *keys[64] = { name };
	uint32_t count = 0;
	load_tree();
	for (int i = 0; i < tree_count && count < 64; i++) {
		int seen = strcasecmp(tree[i].cls, name) != 0;
		for (uint32_t k = 0; k < count && !seen; k++)
			seen = strcasecmp(keys[k], tree[i].key) == 0;
		if (!seen)
			keys[count++] = tree[i].key;
	}
	count = count ? count : 1;
	if (required)
		*required = count;
	if (size < count)
		return 0;
	for (uint32_t k = 0; k < count; k++)
		class_guid(keys[k], &list[k]);
	return 1;
}

void *SetupDiGetClassDevs(const GUID *guid, const char *enumerator, void *parent, uint32_t flags)
{
	if (!load_tree())
		return (void *)(intptr_t)-1;
	device_set *set = malloc(sizeof *set + tree_count * sizeof(uint32_t));
	set->count = 0;
	for (int i = 0; i < tree_count; i++) {
		GUID g;
		class_guid(tree[i].key, &g);
		if (!(flags & DIGCF_ALLCLASSES) && (!guid || memcmp(&g, guid, sizeof g) != 0))
			continue;
		if ((flags & DIGCF_PRESENT) && tree[i].state == NOT_PRESENT)
			continue;
		set->inst[set->count++] = i + 1;
	}
	return set;
}

int SetupDiEnumDeviceInfo(device_set *set, uint32_t index, SP_DEVINFO_DATA *data)
{
	if (!set || index >= (uint32_t)set->count)
		return 0;
	data->DevInst = set->inst[index];
	class_guid(find(data->DevInst)->key, &data->ClassGuid);
	return 1;
}

int SetupDiGetDeviceRegistryProperty(device_set *set, SP_DEVINFO_DATA *data, uint32_t property,
				     uint32_t *type, char *buf, uint32_t size, uint32_t *required)
{
	device *d = find(data->DevInst);
	const char *value = !d ? NULL
			  : property == SPDRP_CLASS ? d->cls
			  : property == SPDRP_FRIENDLYNAME ? d->name : NULL;
	if (!value || !*value)
		return 0;
	if (type)
		*type = REG_SZ;
	return copy_string(value, buf, size, required);
}

int SetupDiGetDeviceInstanceId(device_set *set, SP_DEVINFO_DATA *data, char *buf, uint32_t size,
			       uint32_t *required)
{
	device *d = find(data->DevInst);
	return d ? copy_string(d->path, buf, size, required) : 0;
}

int SetupDiDestroyDeviceInfoList(device_set *set)
{
	free(set);
	return 1;
}

/* The first live device after position 'from' whose parent is 'parent'. */
static int32_t next_child(const char *parent, int from, uint32_t *out)
{
	for (int i = from; i < tree_count; i++) {
		if (tree[i].state != NOT_PRESENT && strcmp(tree[i].parent, parent) == 0) {
			*out = i + 1;
			return CR_SUCCESS;
		}
	}
	return CR_NO_SUCH_DEVNODE;
}

int32_t CM_Get_Child(uint32_t *out, uint32_t inst, uint32_t flags)
{
	device *d = find_node(inst);
	return d ? next_child(d->path, 0, out) : CR_NO_SUCH_DEVNODE;
}

int32_t CM_Get_Sibling(uint32_t *out, uint32_t inst, uint32_t flags)
{
	device *d = find_node(inst);
	return d && d->parent[0] ? next_child(d->parent, inst, out) : CR_NO_SUCH_DEVNODE;
}

int32_t CM_Get_Parent(uint32_t *out, uint32_t inst, uint32_t flags)
{
	device *d = find_node(inst);
	if (d && d->parent[0]) {
		for (int i = 0; i < tree_count; i++) {
			if (tree[i].state != NOT_PRESENT && strcmp(tree[i].path, d->parent) == 0) {
				*out = i + 1;
				return CR_SUCCESS;
			}
		}
	}
	return CR_NO_SUCH_DEVNODE;
}

int32_t CM_Get_Device_ID(uint32_t inst, char *buf, uint32_t len, uint32_t flags)
{
	device *d = find(inst);
	if (!d)
		return CR_NO_SUCH_DEVNODE;
	return copy_string(d->path, buf, len, NULL) ? CR_SUCCESS : CR_BUFFER_SMALL;
}

int32_t CM_Get_DevNode_Status(uint32_t *status, uint32_t *problem, uint32_t inst, uint32_t flags)
{
	device *d = find_node(inst);
	*status = 0;
	*problem = 0;
	if (!d)
		return CR_NO_SUCH_DEVNODE;
	*status = DN_DRIVER_LOADED | DN_STARTED;
	if (d->state == DISABLED) {
		*status = DN_HAS_PROBLEM;
		*problem = CM_PROB_DISABLED;
	}
	return CR_SUCCESS;
}
