// Stand-in for the web page (the host, not rebuilt): the C# side of stubs/page/page.c, through
// which the example and the tests set the browser and read what the page was told.
using System;
using System.Runtime.InteropServices;

public static class Page
{
    [DllImport("__Internal")] static extern void page_set_desktop(bool value);
    [DllImport("__Internal")] static extern IntPtr page_calls();
    [DllImport("__Internal")] static extern void page_clear();

    /// <summary>Whether the page runs in a desktop browser rather than a mobile one.</summary>
    public static bool Desktop { set => page_set_desktop(value); }

    /// <summary>Every call the page was told since the last Clear, one a line, e.g. "StartTrackingParam(1)".</summary>
    public static string Calls => Marshal.PtrToStringUTF8(page_calls());

    public static void Clear() => page_clear();
}
