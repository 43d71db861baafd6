/*
 * Stand-in for the modem-control lines (DTR, RTS, CTS...) of a real serial port, for the
 * pseudo-terminal pair that `socat` makes in place of the cable to a fire panel.
 * Mono's SerialPort sets DTR and RTS whenever it opens a port. A pseudo-terminal has no such
 * lines and the kernel refuses those requests (ENOTTY), so Mono 6.8 cannot open it. Here, where
 * the kernel refuses a modem-line request on a pseudo-terminal (/dev/pts/N), the lines are kept
 * per file descriptor (set, raised, lowered and read back as a port would); every other request
 * goes to the kernel unchanged.
 * Two ways in: ptymodem_install() (called by PtyModem.Install) routes Mono's serial helper library
 * (libMonoPosixHelper) of the running process through pty_ioctl; or, for a program that does not
 * call it, LD_PRELOAD=libptymodem.so puts the exported ioctl below in front of the C library's.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <link.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/mman.h>
#include <unistd.h>

#define MAXFD 4096
static int lines[MAXFD];

static int (*real_ioctl)(int, unsigned long, ...);

static int is_pty(int fd)
{
    char name[64];
    return ttyname_r(fd, name, sizeof name) == 0 && strncmp(name, "/dev/pts/", 9) == 0;
}

static int pty_ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real_ioctl(fd, request, arg);
    if (r != -1 || errno != ENOTTY || fd < 0 || fd >= MAXFD || arg == NULL)
        return r;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        return r;
    if (!is_pty(fd))
    {
        errno = ENOTTY;
        return r;
    }
    switch (request)
    {
        case TIOCMGET: *(int *)arg = lines[fd]; break;
        case TIOCMSET: lines[fd] = *(int *)arg; break;
        case TIOCMBIS: lines[fd] |= *(int *)arg; break;
        case TIOCMBIC: lines[fd] &= ~*(int *)arg; break;
    }
    return 0;
}

/* Used when the library is preloaded (LD_PRELOAD). */
int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    return pty_ioctl(fd, request, arg);
}

static int patched;

/* Points every relocation of the symbol "ioctl" in the table at pty_ioctl. */
static void patch_table(ElfW(Addr) base, const ElfW(Rela) *rel, size_t size, const ElfW(Sym) *symtab, const char *strtab)
{
    long page = sysconf(_SC_PAGESIZE);
    for (size_t i = 0; i < size / sizeof(ElfW(Rela)); i++)
    {
        const ElfW(Sym) *sym = &symtab[ELF64_R_SYM(rel[i].r_info)];
        if (ELF64_R_SYM(rel[i].r_info) == 0 || strcmp(strtab + sym->st_name, "ioctl") != 0)
            continue;
        void **slot = (void **)(base + rel[i].r_offset);
        void *start = (void *)((ElfW(Addr))slot & ~(ElfW(Addr))(page - 1));
        if (mprotect(start, page, PROT_READ | PROT_WRITE) == 0)
        {
            *slot = (void *)pty_ioctl;
            patched++;
        }
    }
}

static int patch_object(struct dl_phdr_info *info, size_t size, void *data)
{
    (void)size;
    (void)data;
    if (info->dlpi_name == NULL || strstr(info->dlpi_name, "libMonoPosixHelper") == NULL)
        return 0;

    ElfW(Addr) base = info->dlpi_addr;
    const ElfW(Dyn) *dyn = NULL;
    for (int i = 0; i < info->dlpi_phnum; i++)
        if (info->dlpi_phdr[i].p_type == PT_DYNAMIC)
            dyn = (const ElfW(Dyn) *)(base + info->dlpi_phdr[i].p_vaddr);
    if (dyn == NULL)
        return 0;

    const ElfW(Sym) *symtab = NULL;
    const char *strtab = NULL;
    const ElfW(Rela) *jmprel = NULL, *rela = NULL;
    size_t jmprelsz = 0, relasz = 0;
    /* The loader has usually made these addresses absolute already; otherwise they are offsets. */
#define ADDR(v) ((v) < base ? base + (v) : (v))
    for (; dyn->d_tag != DT_NULL; dyn++)
        switch (dyn->d_tag)
        {
            case DT_SYMTAB:   symtab   = (const ElfW(Sym) *)ADDR(dyn->d_un.d_ptr); break;
            case DT_STRTAB:   strtab   = (const char *)ADDR(dyn->d_un.d_ptr); break;
            case DT_JMPREL:   jmprel   = (const ElfW(Rela) *)ADDR(dyn->d_un.d_ptr); break;
            case DT_PLTRELSZ: jmprelsz = dyn->d_un.d_val; break;
            case DT_RELA:     rela     = (const ElfW(Rela) *)ADDR(dyn->d_un.d_ptr); break;
            case DT_RELASZ:   relasz   = dyn->d_un.d_val; break;
        }
#undef ADDR
    if (symtab == NULL || strtab == NULL)
        return 0;
    if (jmprel != NULL)
        patch_table(base, jmprel, jmprelsz, symtab, strtab);
    if (rela != NULL)
        patch_table(base, rela, relasz, symtab, strtab);
    return 1;
}

/* Loads Mono's helper library (the same copy Mono uses later) and patches it; returns how many
 * references to ioctl now go through pty_ioctl (0: nothing found). Safe to call more than once. */
int ptymodem_install(const char *helperPath)
{
    if (dlopen(helperPath, RTLD_NOW) == NULL && dlopen("libMonoPosixHelper.so", RTLD_NOW) == NULL)
        return 0;
    patched = 0;
    dl_iterate_phdr(patch_object, NULL);
    return patched;
}
