/*
 * Stand-in for the Windows library uxtheme.dll, which Mono cannot load on Linux.
 * Lorletor.Utils.ProgressBarText calls SetWindowTheme(hwnd, "", "") when its window handle is
 * created, to switch visual styles off for that bar. X11 windows have no theme to switch off,
 * so this does nothing and reports success (S_OK), as Windows does.
 * Mono finds it as libuxtheme.so next to the assembly that declares the call.
 */
int SetWindowTheme(void *hwnd, const void *subAppName, const void *subIdList)
{
    (void)hwnd;
    (void)subAppName;
    (void)subIdList;
    return 0;
}
