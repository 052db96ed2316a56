/*
 * Runs the CadModel calls in one fixed order on a single model, so each later call works on the
 * edits made before it; lists go in and out as one string joined by the model's separator.
 */
using System;
using System.IO;
using CadLibCCW;

// Opens the shipped drawing, edits it through CadModel and exports it as PDF and PNG.
static class CadExample
{
    public static void Run()
    {
        ICadModel cad = new CadModel();
        cad.OpenCadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drawing.dxf"));
        string sep = cad.GetStringSeparator();
        Console.WriteLine("file:    " + cad.GetFileName());
        Console.WriteLine("layers:  " + cad.GetAllLayers().Replace(sep, " | "));
        string texts = cad.GetAllTexts();
        Console.WriteLine("texts:   " + texts.Replace(sep, " | "));
        // The second list is the first one with AHU-01 replaced in every entry, so the two lists
        // keep the same order item for item.
        cad.SetAllTexts(texts, texts.Replace("AHU-01", "AHU-02"));
        cad.SetVisibleLayers("0" + sep + "FRAME");
        cad.PlotIndexedColorAs("1=Blue");
        cad.AddText("Checked", 300, 10, 0, 8, "STANDARD");
        Console.WriteLine("now:     " + cad.GetAllTexts().Replace(sep, " | "));
        string pdf = Path.Combine(Path.GetTempPath(), "drawing.pdf");
        string png = Path.Combine(Path.GetTempPath(), "drawing.png");
        cad.ExportAsPdf(pdf);
        cad.ExportAsImage(png);
        // FileInfo.Length throws if an export left no file at that path, so a failed export ends
        // the run here.
        Console.WriteLine("pdf:     {0} ({1} bytes)", pdf, new FileInfo(pdf).Length);
        Console.WriteLine("png:     {0} ({1} bytes)", png, new FileInfo(png).Length);
    }
}
