/*
 * QPSCLdo - a STAND-IN for the CL engine QPSCLdo.dll, which is not available.
 * It does not compile, execute or print CL: it reads the script named on the command line,
 * goes through the steps asked for (C compile, E execute, P print, X export), fills the run
 * details the callers show, and writes "<script> Log.txt" saying what it found.  No tables,
 * listings or exports are made.
 *
 * Build:  gcc -shared -fPIC -o libQPSCLdo.so QPSCLdo.c
 * (put libQPSCLdo.so beside Britenix.exe; Mono's DllImport("QPSCLdo.dll") finds it.)
 *
 * Command line (UTF-8, ending in 0): Companion <24 hex code> "<script>" [steps]
 * Returns 0 when done, 1 for a bad command line, 2 when the script cannot be read.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#else
#define EXPORT __attribute__((visibility("default")))
#endif

/* Must match CLStepStatus in 002 Portable/Library/CLStepStatus.cs. */
enum { CLSfinished = 0, CLSrunnow = 1, CLSrunning = 2, CLSerror = 3 };

/* Must match the sequential struct CLRunDetails in 002 Portable/Library/CLRunDetails.cs. */
typedef struct {
    int FromCLWindow;
    int CompileStatus;
    int CompileWarnings;
    int CompileErrors;
    int ExecuteStatus;
    int ExecuteWarnings;
    int ExecuteErrors;
    int PrintStatus;
    int PrintWarnings;
    int PrintErrors;
    int ExportStatus;
    int ConvertStatus;
} CLRunDetails;

/* Next argument of the command line; double quotes group, and are removed. */
static const char *next_arg(const char *p, char *out, size_t size)
{
    size_t n = 0;
    int quoted = 0;
    while (*p == ' ')
        p++;
    while (*p && (quoted || *p != ' ')) {
        if (*p == '"')
            quoted = !quoted;
        else if (n + 1 < size)
            out[n++] = *p;
        p++;
    }
    out[n] = 0;
    return p;
}

/* Copy of the text in upper case without blanks, as the CL window compares it. */
static char *squeeze(const char *text)
{
    char *out = malloc(strlen(text) + 1), *q = out;
    for (; *text; text++)
        if (!isspace((unsigned char)*text))
            *q++ = (char)toupper((unsigned char)*text);
    *q = 0;
    return out;
}

/* The last statement made only of C, E, P and X, or "CEP" when there is none. */
static void steps_in_script(const char *squeezed, char *steps, size_t size)
{
    const char *p = squeezed;
    strcpy(steps, "CEP");
    while (*p) {
        const char *end = strchr(p, ',');
        size_t len = end ? (size_t)(end - p) : strlen(p);
        size_t i = 0;
        while (i < len && strchr("CEPX", p[i]))
            i++;
        if (len > 0 && i == len && len < size) {
            memcpy(steps, p, len);
            steps[len] = 0;
        }
        if (!end)
            break;
        p = end + 1;
    }
}

/* A step the stand-in has nothing to do for: running, then finished (error if it counted any). */
static void run_step(int *status, const int *errors)
{
    *status = CLSrunning;
    *status = (errors && *errors > 0) ? CLSerror : CLSfinished;
}

EXPORT int CLRunNowInC(const char *utf8CommandLine, CLRunDetails *rd)
{
    char word[64], code[64], script[4096], steps[64], log[4200];
    const char *p = utf8CommandLine;
    FILE *f;
    char *text, *squeezed;
    long size;
    int lines = 0, statements = 0;

    p = next_arg(p, word, sizeof word);
    p = next_arg(p, code, sizeof code);
    p = next_arg(p, script, sizeof script);
    if (strlen(code) != 24 || script[0] == 0)
        return 1;
    /* steps given after the script name (C, E, P, X); blanks, such as the one the CL window
       leaves for S, are skipped and anything else ends the line */
    {
        size_t n = 0;
        for (; *p && (*p == ' ' || strchr("CEPX", *p)); p++)
            if (*p != ' ' && n + 1 < sizeof steps)
                steps[n++] = *p;
        steps[n] = 0;
    }

    /* "<folder>/Survey.stpn" gives "<folder>/Survey Log.txt" */
    strcpy(log, script);
    {
        char *dot = strrchr(log, '.'), *slash = strrchr(log, '/'), *bslash = strrchr(log, '\\');
        if (dot && dot > slash && dot > bslash)
            *dot = 0;
    }
    strcat(log, " Log.txt");

    f = fopen(script, "rb");
    if (!f) {
        rd->CompileStatus = CLSerror;
        rd->CompileErrors = 1;
        f = fopen(log, "w");
        if (f) {
            fprintf(f, "CL engine stand-in\nCannot read the script %s\n", script);
            fclose(f);
        }
        return 2;
    }
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, f);
    text[size] = 0;
    fclose(f);
    for (p = text; *p; p++) {
        if (*p == '\n')
            lines++;
        if (*p == ',')
            statements++;
    }
    if (size > 0 && text[size - 1] != '\n')
        lines++;
    squeezed = squeeze(text);

    if (steps[0] == 0)
        steps_in_script(squeezed, steps, sizeof steps);

    f = fopen(log, "w");
    if (f)
        fprintf(f, "CL engine stand-in: the real engine (QPSCLdo) is not installed.\n"
                   "Script %s: %d lines, %d statements, steps %s.\n", script, lines, statements, steps);

    if (strchr(steps, 'C')) {
        rd->CompileStatus = CLSrunning;
        if (!strstr(squeezed, "STARTCONTROL")) {
            rd->CompileWarnings++;
            if (f)
                fprintf(f, "Warning: Start Control not found.\n");
        }
        if (!strstr(squeezed, "FINISHCONTROL")) {
            rd->CompileWarnings++;
            if (f)
                fprintf(f, "Warning: Finish Control not found.\n");
        }
        run_step(&rd->CompileStatus, &rd->CompileErrors);
    }
    if (strchr(steps, 'E'))
        run_step(&rd->ExecuteStatus, &rd->ExecuteErrors);
    if (strchr(steps, 'P'))
        run_step(&rd->PrintStatus, &rd->PrintErrors);
    if (strchr(steps, 'X'))
        run_step(&rd->ExportStatus, NULL);
    if (f) {
        fprintf(f, "No tables, listings or exports were made.\n");
        fclose(f);
    }
    free(squeezed);
    free(text);
    return 0;
}
