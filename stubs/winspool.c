/* Stand-in for Windows' winspool.drv, which this machine lacks (a printer is a device).
 * Built with gcc as libwinspool.drv.so beside the assemblies, the file that Mono looks for there for [DllImport("winspool.drv")].
 * It appends the bytes of each raw print job to a file named after the printer, in the folder
 * $WINSPOOL_DIR (default /tmp/winspool), where a test or a person can read them. */
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

typedef struct
{
    char path[4096];
    FILE *file;
} printer_t;

int OpenPrinterA(const char *name, printer_t **handle, void *defaults)
{
    const char *dir = getenv("WINSPOOL_DIR") ? getenv("WINSPOOL_DIR") : "/tmp/winspool";
    if (name == NULL || *name == '\0')
        return 0;
    mkdir(dir, 0777);
    *handle = calloc(1, sizeof(printer_t));
    snprintf((*handle)->path, sizeof((*handle)->path), "%s/%s", dir, name);
    return 1;
}

int StartDocPrinterA(printer_t *printer, int level, void *docInfo)
{
    printer->file = fopen(printer->path, "ab");
    return printer->file != NULL;
}

int StartPagePrinter(printer_t *printer)
{
    return 1;
}

int WritePrinter(printer_t *printer, const void *bytes, int count, int *written)
{
    *written = (int)fwrite(bytes, 1, count, printer->file);
    return *written == count;
}

int EndPagePrinter(printer_t *printer)
{
    return fflush(printer->file) == 0;
}

int EndDocPrinter(printer_t *printer)
{
    int closed = fclose(printer->file) == 0;
    printer->file = NULL;
    return closed;
}

int ClosePrinter(printer_t *printer)
{
    free(printer);
    return 1;
}
