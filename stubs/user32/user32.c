/*
 * Stand-in for the Windows library user32.dll, which Mono does not have on Linux.
 * Lorletor.Utils.Windows declares these window-manager calls (the close cross of a dialog, window
 * update locking, extended styles, window position and messages). X11 windows under Mono's WinForms
 * have no such Win32 window state, so each call changes nothing and answers as Windows does when
 * there is nothing to change. Mono finds it as libuser32.so next to the assembly that declares it.
 */
void *GetSystemMenu(void *hWnd, int bRevert)
{
    (void)hWnd;
    (void)bRevert;
    return 0;
}

/* -1: the menu item does not exist */
int EnableMenuItem(void *hMenu, int wIDEnableItem, int wEnable)
{
    (void)hMenu;
    (void)wIDEnableItem;
    (void)wEnable;
    return -1;
}

int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}

int GetWindowLong(void *hwnd, int index)
{
    (void)hwnd;
    (void)index;
    return 0;
}

/* the previous value, 0 as GetWindowLong gives */
int SetWindowLong(void *hwnd, int index, int newStyle)
{
    (void)hwnd;
    (void)index;
    (void)newStyle;
    return 0;
}

int SetWindowPos(void *hwnd, void *hwndInsertAfter, int x, int y, int width, int height, unsigned flags)
{
    (void)hwnd;
    (void)hwndInsertAfter;
    (void)x;
    (void)y;
    (void)width;
    (void)height;
    (void)flags;
    return 1;
}

void *SendMessage(void *hwnd, unsigned msg, void *wParam, void *lParam)
{
    (void)hwnd;
    (void)msg;
    (void)wParam;
    (void)lParam;
    return 0;
}
