/*
 * Stand-in for PrnFileSender.dll, the maker's native library that sends a print file to a printer queue
 * (a device, not available here). Built with gcc as a shared library of that file name, which Mono loads
 * for SendToPrinterServiceAgent's DllImport.
 *
 * SendFileToPrinter(printer, file, document) "prints" by copying the file into <spool>/<printer>/<document>,
 * spool being the folder that the environment variable PRN_SPOOL_DIR names, else "spool" in the current
 * folder. It returns 0, or 5 (Constants.PrinterQueueError) when the queue name is empty or the file
 * cannot be read or spooled. The strings arrive as UTF-16 (CharSet.Unicode).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <sys/stat.h>

#define PRINTER_QUEUE_ERROR 5

/* UTF-16 to UTF-8, surrogate pairs included. */
static void to_utf8(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    for (; in && *in && n + 4 < size; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c < 0xDC00 && in[1] >= 0xDC00 && in[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++in - 0xDC00);
        }
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | c >> 6);
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | c >> 12);
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | c >> 18);
            out[n++] = (char)(0x80 | (c >> 12 & 0x3F));
            out[n++] = (char)(0x80 | (c >> 6 & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = '\0';
}

int SendFileToPrinter(const uint16_t *printerName, const uint16_t *printFile, const uint16_t *documentName)
{
    char printer[1024], file[4096], document[1024], path[8192];
    const char *spool = getenv("PRN_SPOOL_DIR");
    FILE *in, *out;
    char buffer[65536];
    size_t count;

    to_utf8(printerName, printer, sizeof printer);
    to_utf8(printFile, file, sizeof file);
    to_utf8(documentName, document, sizeof document);
    if (printer[0] == '\0' || (in = fopen(file, "rb")) == NULL) {
        return PRINTER_QUEUE_ERROR;
    }

    snprintf(path, sizeof path, "%s", spool && *spool ? spool : "spool");
    mkdir(path, 0777);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/%s", printer);
    mkdir(path, 0777);
    snprintf(path + strlen(path), sizeof path - strlen(path), "/%s", document);
    if ((out = fopen(path, "wb")) == NULL) {
        fclose(in);
        return PRINTER_QUEUE_ERROR;
    }
    while ((count = fread(buffer, 1, sizeof buffer, in)) > 0) {
        fwrite(buffer, 1, count, out);
    }
    fclose(in);
    fclose(out);
    return 0;
}
