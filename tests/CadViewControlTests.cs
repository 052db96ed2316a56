/*
 * Checks that a CadViewControl embeds itself as a child window of a WinForms form and paints the
 * drawing there, querying the X server directly through Xlib. The form's handle is used as an X
 * window id, so the test needs an X display and a WinForms implementation whose handles are X
 * windows. Both helpers pump WinForms messages and then call XSync before reading, so pending
 * window creation and painting have reached the server.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CadLibCCW;
using Xunit;

public class CadViewControlTests
{
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
    [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
    [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
    [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
    [DllImport("libX11.so.6")] static extern int XGetGeometry(IntPtr display, IntPtr window, out IntPtr root, out int x, out int y, out int width, out int height, out int border, out int depth);
    [DllImport("libX11.so.6")] static extern IntPtr XGetImage(IntPtr display, IntPtr window, int x, int y, int width, int height, IntPtr planes, int format);
    [DllImport("libX11.so.6")] static extern IntPtr XGetPixel(IntPtr image, int x, int y);
    [DllImport("libX11.so.6")] static extern int XDestroyImage(IntPtr image);

    static readonly string Drawing = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drawing.dxf");

    /// <summary>The windows that the host window holds, read from the X server.</summary>
    static IntPtr[] Children(IntPtr display, IntPtr window)
    {
        IntPtr root, parent, children;
        int count;
        Application.DoEvents();
        XSync(display, false);
        XQueryTree(display, window, out root, out parent, out children, out count);
        IntPtr[] result = new IntPtr[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = Marshal.ReadIntPtr(children, i * IntPtr.Size);
        }
        // Xlib allocates the child list, which must be released with XFree; the check skips the
        // release when no list was returned.
        if (children != IntPtr.Zero)
        {
            XFree(children);
        }
        return result;
    }

    static int NonWhitePixels(IntPtr display, IntPtr window, int width, int height)
    {
        Application.DoEvents();
        XSync(display, false);
        // Format 2 is ZPixmap, and the all-ones plane mask takes every plane, so XGetPixel returns
        // one packed value per pixel.
        IntPtr image = XGetImage(display, window, 0, 0, width, height, new IntPtr(-1), 2);
        int count = 0;
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                if (((long)XGetPixel(image, x, y) & 0xFFFFFF) != 0xFFFFFF)
                    count++;
        XDestroyImage(image);
        return count;
    }

    [Fact]
    public void CadViewControl_ShowsTheDrawingInsideTheHostWindow()
    {
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        using (Form host = new Form { Width = 640, Height = 400 })
        {
            host.Show();
            ICadModel cad = new CadModel();
            cad.OpenCadFile(Drawing);
            ICadViewControl view = new CadViewControl();

            // With neither a parent window nor a model, SetFocus returns false.
            Assert.False(view.SetFocus());
            view.SetParentWindow(host.Handle);
            view.SetPosition(20, 30, 300, 200);
            view.SetCadModel(cad);
            // The view keeps the very model object passed in, so layer changes made on cad later
            // reach the view.
            Assert.Same(cad, view.GetCadModel());
            Assert.True(view.SetFocus());

            IntPtr[] inside = Children(display, host.Handle);
            // Exactly one child window must exist, and its geometry relative to the host must
            // equal the rectangle given to SetPosition.
            Assert.Single(inside);
            IntPtr root;
            int x, y, width, height, border, depth;
            XGetGeometry(display, inside[0], out root, out x, out y, out width, out height, out border, out depth);
            Assert.Equal(new[] { 20, 30, 300, 200 }, new[] { x, y, width, height });

            view.ZoomExtents();
            // After ZoomExtents, more than 100 pixels of the 300 by 200 view must be other than
            // white.
            Assert.True(NonWhitePixels(display, inside[0], width, height) > 100);
            // An empty layer list hides every layer; UpdateCadView repaints the view, which must
            // then be entirely white.
            cad.SetVisibleLayers("");
            view.UpdateCadView();
            Assert.Equal(0, NonWhitePixels(display, inside[0], width, height));
        }
        XCloseDisplay(display);
    }
}
