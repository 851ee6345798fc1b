/* Stands for the two Win32 GDI functions ThemeManager calls (Gdi32.dll CreateRoundRectRgn and DeleteObject),
 * for Mono on Linux. Mono's Region.FromHrgn hands the handle to libgdiplus' GdipCreateRegionHrgn, which takes
 * it as a GpRegion* and clones it; so the "HRGN" made here is a libgdiplus region of the rounded rectangle,
 * and DeleteObject frees it. Mapped by the dllmap in Belvivex.App/App.config; built by Belvivex.App.csproj. */

typedef void GpPath;
typedef void GpRegion;
typedef int GpStatus; /* 0 = Ok */

GpStatus GdipCreatePath(int fillMode, GpPath **path);
GpStatus GdipAddPathArcI(GpPath *path, int x, int y, int width, int height, float startAngle, float sweepAngle);
GpStatus GdipClosePathFigure(GpPath *path);
GpStatus GdipDeletePath(GpPath *path);
GpStatus GdipCreateRegionPath(GpPath *path, GpRegion **region);
GpStatus GdipDeleteRegion(GpRegion *region);

/* A rectangle from (left, top) to (right, bottom) whose corners are quarter ellipses of
 * widthEllipse x heightEllipse (clamped to the rectangle, as in Win32). NULL on failure. */
void *CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    GpPath *path = 0;
    GpRegion *region = 0;
    int t, w, h;

    if (left > right) { t = left; left = right; right = t; }
    if (top > bottom) { t = top; top = bottom; bottom = t; }
    w = right - left;
    h = bottom - top;
    if (widthEllipse < 0) widthEllipse = -widthEllipse;
    if (heightEllipse < 0) heightEllipse = -heightEllipse;
    if (widthEllipse > w) widthEllipse = w;
    if (heightEllipse > h) heightEllipse = h;
    if (widthEllipse < 1) widthEllipse = 1;
    if (heightEllipse < 1) heightEllipse = 1;

    if (GdipCreatePath(0 /* FillModeAlternate */, &path) != 0)
        return 0;
    /* Each arc joins the previous one with a straight side. */
    if (GdipAddPathArcI(path, left, top, widthEllipse, heightEllipse, 180.0f, 90.0f) != 0
        || GdipAddPathArcI(path, right - widthEllipse, top, widthEllipse, heightEllipse, 270.0f, 90.0f) != 0
        || GdipAddPathArcI(path, right - widthEllipse, bottom - heightEllipse, widthEllipse, heightEllipse, 0.0f, 90.0f) != 0
        || GdipAddPathArcI(path, left, bottom - heightEllipse, widthEllipse, heightEllipse, 90.0f, 90.0f) != 0
        || GdipClosePathFigure(path) != 0
        || GdipCreateRegionPath(path, &region) != 0)
        region = 0;
    GdipDeletePath(path);
    return region;
}

/* Frees a region made by CreateRoundRectRgn (the only GDI object this library hands out). */
int DeleteObject(void *handle)
{
    if (!handle)
        return 0;
    return GdipDeleteRegion((GpRegion *)handle) == 0;
}
