/*
 * Exercises CadModel against a DXF fixture copied next to the test assembly and against small DXF
 * files written on the fly. Most checks render through ExportAsImage to a temporary PNG and count
 * pixels by colour, so layer visibility and colour remapping are judged by what is drawn rather
 * than by model state. Each test opens its own model, since layer and text changes made on an
 * instance carry into its later exports and queries.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using CadLibCCW;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

public class CadModelTests
{
    static readonly string Drawing = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drawing.dxf");

    static string Temp(string extension)
    {
        // Only builds a unique path; nothing exists there until a writer or exporter uses it.
        return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
    }

    static CadModel Open(string file)
    {
        CadModel cad = new CadModel();
        cad.OpenCadFile(file);
        return cad;
    }

    /// <summary>
    /// Writes a DXF holding only an ENTITIES section, with one LINE on layer 0 per array, using
    /// elements 0 to 3 as start x, start y, end x and end y (group codes 10, 20, 11, 21); called
    /// with no arrays it yields a drawing with no entities.
    /// </summary>
    static string WriteDxf(params double[][] lines)
    {
        string path = Temp(".dxf");
        using (StreamWriter w = new StreamWriter(path))
        {
            w.Write("0\nSECTION\n2\nENTITIES\n");
            foreach (double[] l in lines)
            {
                w.Write("0\nLINE\n8\n0\n10\n{0}\n20\n{1}\n11\n{2}\n21\n{3}\n", l[0], l[1], l[2], l[3]);
            }
            w.Write("0\nENDSEC\n0\nEOF\n");
        }
        return path;
    }

    /// <summary>
    /// Exports the model's current state to a fresh PNG and scans every pixel, so the count
    /// reflects any layer or colour settings made since opening.
    /// </summary>
    static int CountPixels(CadModel cad, Func<Color, bool> match)
    {
        string png = Temp(".png");
        cad.ExportAsImage(png);
        int count = 0;
        using (Bitmap bitmap = new Bitmap(png))
        {
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                    if (match(bitmap.GetPixel(x, y)))
                        count++;
        }
        return count;
    }

    /// <summary>
    /// The thresholds accept only strongly green or strongly red pixels, so mixed or blended
    /// colours at line edges are not counted.
    /// </summary>
    static bool Green(Color c) { return c.G > 200 && c.R < 80 && c.B < 80; }

    static bool Red(Color c) { return c.R > 200 && c.G < 80 && c.B < 80; }

    [Fact]
    public void Layers_AreListedAndAHiddenLayerIsLeftOutOfTheImage()
    {
        CadModel cad = Open(Drawing);
        string sep = cad.GetStringSeparator();

        // Layer names come back joined by the model's separator, in this order.
        Assert.Equal("0" + sep + "FRAME" + sep + "NOTES", cad.GetAllLayers());
        Assert.True(CountPixels(cad, Green) > 0);
        // Leaving NOTES out of the list hides that layer; the green count falling to zero shows
        // that every green pixel is drawn on it.
        cad.SetVisibleLayers("0" + sep + "FRAME");
        Assert.Equal(0, CountPixels(cad, Green));
    }

    [Fact]
    public void PlotIndexedColorAs_RemapsOnlyColoursSetByIndex()
    {
        CadModel cad = Open(Drawing);

        // Colour indices 1 and 3 are both remapped to blue; red vanishes while green survives, so
        // the green in the fixture is not set by index.
        cad.PlotIndexedColorAs("1=Blue" + cad.GetStringSeparator() + "3=Blue");

        Assert.Equal(0, CountPixels(cad, Red));
        Assert.True(CountPixels(cad, Green) > 0);
    }

    [Fact]
    public void Texts_AreListedOncePerBlockWithoutInvisibleAttributesAndReplacedByValue()
    {
        CadModel cad = Open(Drawing);
        string sep = cad.GetStringSeparator();
        string texts = cad.GetAllTexts();

        // The expected list fixes both content and order, and SetAllTexts below relies on that
        // same order.
        Assert.Equal(string.Join(sep, "AHU-01", "Supply air unit", "FAN", "NAME?", "Fan 1", "Fan 2"), texts);
        // SetAllTexts takes the old and the new list; both have six entries here, so Fan 1 and
        // AHU-01 are replaced by value while the rest are written back unchanged.
        cad.SetAllTexts(texts, texts.Replace("Fan 1", "Pump 1").Replace("AHU-01", "AHU-02"));
        // A text added afterwards appears at the end of the list.
        cad.AddText("Checked", 300, 10, 0, 8, "STANDARD");
        Assert.Equal(string.Join(sep, "AHU-02", "Supply air unit", "FAN", "NAME?", "Pump 1", "Fan 2", "Checked"), cad.GetAllTexts());
        // Old and new lists of different lengths, two entries against one, throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => cad.SetAllTexts("a" + sep + "b", "c"));
    }

    [Fact]
    public void ExportAsPdf_WritesOneA4PageTurnedToTheDrawing()
    {
        string wide = Temp(".pdf");
        string tall = Temp(".pdf");

        Assert.True(Open(Drawing).ExportAsPdf(wide));
        // The three lines span x 5000 to 5210 and y 0 to 297, a shape 210 wide and 297 tall lying
        // far from the origin; being taller than wide, it must produce a portrait page.
        CadModel farAway = Open(WriteDxf(new[] { 5000.0, 0, 5210, 0 }, new[] { 5210.0, 0, 5210, 297 }, new[] { 5000.0, 297, 5000, 0 }));
        Assert.True(farAway.ExportAsPdfEx(tall, 1, 0, 0));
        // A drawing with no entities makes the export return false.
        Assert.False(Open(WriteDxf()).ExportAsPdf(Temp(".pdf")));

        PdfDocument landscape = PdfReader.Open(wide, PdfDocumentOpenMode.Import);
        PdfDocument portrait = PdfReader.Open(tall, PdfDocumentOpenMode.Import);
        Assert.Equal(1, landscape.PageCount);
        // 842 by 595 points is A4 in landscape; the last argument is the precision in decimal
        // places.
        Assert.Equal(842, landscape.Pages[0].Width.Point, 0);
        Assert.Equal(595, landscape.Pages[0].Height.Point, 0);
        Assert.Equal(1, portrait.PageCount);
        Assert.Equal(595, portrait.Pages[0].Width.Point, 0);
        Assert.Equal(842, portrait.Pages[0].Height.Point, 0);
    }

    [Fact]
    public void ExportAsImage_WritesBmpPngAndJpgAndRefusesOtherTypes()
    {
        CadModel cad = Open(Drawing);
        string bmp = Temp(".bmp"), png = Temp(".PNG"), jpg = Temp(".jpg");

        Assert.True(cad.ExportAsImage(bmp));
        Assert.True(cad.ExportAsImage(png));
        Assert.True(cad.ExportAsImage(jpg));
        // Each file must begin with its format's two-byte signature; the upper-case .PNG also
        // passes, so the extension picks the encoder regardless of case.
        Assert.Equal(new byte[] { 0x42, 0x4D }, File.ReadAllBytes(bmp).Take(2));
        Assert.Equal(new byte[] { 0x89, 0x50 }, File.ReadAllBytes(png).Take(2));
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg).Take(2));
        Assert.Throws<ArgumentException>(() => cad.ExportAsImage(Temp(".gif")));
    }

    [Fact]
    public void OpenCadFile_RequiresAModelAndKeepsThePreviousOneWhenADwgIsRefused()
    {
        CadModel cad = new CadModel();
        string dwg = Temp(".dwg");
        File.WriteAllText(dwg, "AC1032 binary drawing");

        // Before any file is opened there is no model, so text access throws
        // NullReferenceException.
        Assert.Throws<NullReferenceException>(() => cad.GetAllTexts());
        cad.OpenCadFile(Drawing);
        // The .dwg file is refused with NotSupportedException, yet the model opened before stays
        // loaded, as GetFileName still reports it.
        Assert.Throws<NotSupportedException>(() => cad.OpenCadFile(dwg));
        Assert.Equal(Drawing, cad.GetFileName());
        // A .txt extension is rejected with ArgumentException.
        Assert.Throws<ArgumentException>(() => cad.OpenCadFile(Temp(".txt")));
    }
}
