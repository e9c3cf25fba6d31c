/* Stand-in for the web page and its WebAR script (the host, not rebuilt): the "__Internal"
 * functions that LanraraManager.cs calls. Each call is printed as one line on standard output and
 * kept, so a test can read what the page was told. IsMobileBrowser answers true unless the page is
 * set to a desktop browser. It holds no key and checks no licence. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char *calls;
static size_t used;
static int desktop;

static void told(const char *name, const char *args)
{
    size_t n = strlen(name) + strlen(args) + 4;
    calls = realloc(calls, used + n + 1);
    used += sprintf(calls + used, "%s(%s)\n", name, args);
    /* a long argument, such as a screenshot, is cut short on screen only */
    printf("page: %s(%.60s%s)\n", name, args, strlen(args) > 60 ? "..." : "");
    fflush(stdout);
}

static void told_int(const char *name, int value)
{
    char text[16];
    sprintf(text, "%d", value);
    told(name, text);
}

void InitSDK(void) { told("InitSDK", ""); }
void StartTracking(void) { told("StartTracking", ""); }
void StartTrackingParam(int keepARAfterLost) { told_int("StartTrackingParam", keepARAfterLost); }
void StopTracking(void) { told("StopTracking", ""); }
void StopTrackingParam(int keepARVisible) { told_int("StopTrackingParam", keepARVisible); }
void SetTrackingAnimation(const char *animURL) { told("SetTrackingAnimation", animURL ? animURL : ""); }
void SetObjectAutoScale(int setScale) { told_int("SetObjectAutoScale", setScale); }
void SetButtonVisibility(const char *state) { told("SetButtonVisibility", state ? state : ""); }

int IsMobileBrowser(void)
{
    told("IsMobileBrowser", "");
    return !desktop;
}

void TakeScreenshot(const char *data, int returnBuffer)
{
    size_t n = strlen(data ? data : "") + 16;
    char *text = malloc(n);
    snprintf(text, n, "%s, %d", data ? data : "", returnBuffer);
    told("TakeScreenshot", text);
    free(text);
}

void SetEnablePhotoUIVisibility(int trackingState, const char *state)
{
    char text[64];
    snprintf(text, sizeof text, "%d, %s", trackingState, state ? state : "");
    told("SetEnablePhotoUIVisibility", text);
}

/* The page's own side, for the example and the tests: its setting and its record. */
void page_set_desktop(int value) { desktop = value; }
const char *page_calls(void) { return calls ? calls : ""; }
void page_clear(void) { used = 0; if (calls) calls[0] = 0; }
