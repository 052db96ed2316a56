/*
 * Stand-in for user32.dll's SetParent under Mono on X11, where there is no user32. Control.Handle
 * is an X11 window; Mono keeps it inside an outer window of its own, and that outer window is
 * moved into the new parent so that Left/Top keep placing the control inside it.
 * Built by gcc into libuser32.so, which Mono finds for DllImport("user32.dll").
 */
#include <X11/Xlib.h>

void *SetParent(void *hWndChild, void *hWndNewParent)
{
    Display *display = XOpenDisplay(NULL);
    Window root, outer, previous, *children = NULL;
    unsigned int count;

    if (display == NULL)
        return NULL;
    XQueryTree(display, (Window)hWndChild, &root, &outer, &children, &count);
    if (children != NULL)
        XFree(children);
    XQueryTree(display, outer, &root, &previous, &children, &count);
    if (children != NULL)
        XFree(children);
    XReparentWindow(display, outer, (Window)hWndNewParent, 0, 0);
    XSync(display, False);
    XCloseDisplay(display);
    return (void *)previous;
}
