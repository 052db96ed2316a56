/*
 * Creates two blank PDFs in the temp folder, passes their paths to MergeDocuments as one
 * separator-joined string, then reopens the output to print its page count and title.
 */
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharpCCW;

// Writes two small PDFs and merges them through PdfSharpTool, as a COM caller would.
static class PdfExample
{
    /// <summary>
    /// Pages are added empty; with 2 and 1 pages, a merge that keeps every page gives 3.
    /// </summary>
    static string Write(string name, int pages)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        PdfDocument doc = new PdfDocument();
        for (int i = 0; i < pages; i++)
        {
            doc.AddPage();
        }
        doc.Save(path);
        return path;
    }

    public static void Run()
    {
        PdfSharpTool tool = new PdfSharpTool();
        string sep = tool.GetStringSeparator();
        string files = Write("example_a.pdf", 2) + sep + Write("example_b.pdf", 1);
        string output = Path.Combine(Path.GetTempPath(), "example_merged.pdf");
        tool.MergeDocuments(files, "Examples", "AHU engineering", "merge", "Merged example", output);
        PdfDocument merged = PdfReader.Open(output, PdfDocumentOpenMode.Import);
        Console.WriteLine("merged: " + output);
        Console.WriteLine("pages:  " + merged.PageCount);
        Console.WriteLine("title:  " + merged.Info.Title);
    }
}
