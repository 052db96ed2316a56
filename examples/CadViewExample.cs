using System;
using System.IO;
using System.Windows.Forms;
using CadLibCCW;

// The host's part: a window whose handle is given to CadViewControl, which then shows the drawing
// inside it. An optional number of seconds closes the window again.
static class CadViewExample
{
    public static void Run(string[] args)
    {
        Form host = new Form { Text = "CadViewControl host", Width = 640, Height = 400 };
        host.Show();
        ICadModel cad = new CadModel();
        cad.OpenCadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drawing.dxf"));
        ICadViewControl view = new CadViewControl();
        view.SetParentWindow(host.Handle);
        view.SetPosition(20, 20, 580, 320);
        view.SetCadModel(cad);
        view.ZoomExtents();
        if (args.Length > 1)
        {
            Timer close = new Timer { Interval = int.Parse(args[1]) * 1000 };
            close.Tick += (sender, e) => host.Close();
            close.Start();
        }
        Application.Run(host);
    }
}
