/* Stand-in for the two Windows calls the client makes through P/Invoke (mapped to this
 * library by the dllmap entries in App.config):
 * user32 ShowScrollBar: there is no Win32 scroll bar to hide under Mono, so it does nothing.
 * gdi32 GetDeviceCaps: the printer is an 80 mm thermal printer, 576 dots wide (HORZRES = 8). */
#define HORZRES 8

int ShowScrollBar(void *hwnd, int bar, int show)
{
    return 1;
}

int GetDeviceCaps(void *hdc, int index)
{
    return index == HORZRES ? 576 : 0;
}
