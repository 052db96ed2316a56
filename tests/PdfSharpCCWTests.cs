/*
 * Tests PdfSharpTool.MergeDocuments with blank PDFs that PdfSharp writes to temporary files,
 * counting pages in the output by reopening it in import mode. The input list is a single string
 * joined by the tool's separator, which SetStringSeparator can change.
 */
using System;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharpCCW;
using Xunit;

public class PdfSharpCCWTests
{
    static string WritePdf(int pages)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        PdfDocument doc = new PdfDocument();
        for (int i = 0; i < pages; i++)
        {
            doc.AddPage();
        }
        doc.Save(path);
        return path;
    }

    static int PageCount(string path)
    {
        return PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount;
    }

    [Fact]
    public void MergeDocuments_AddsEveryPageAndSetsTheDocumentInfo()
    {
        PdfSharpTool tool = new PdfSharpTool();
        string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        string files = WritePdf(2) + tool.GetStringSeparator() + WritePdf(3);

        // The arguments run creator, author, subject, title and then the output path, and each
        // must land in the matching document info field.
        Assert.True(tool.MergeDocuments(files, "creator", "author", "subject", "title", output));

        PdfDocument merged = PdfReader.Open(output, PdfDocumentOpenMode.Import);
        Assert.Equal(5, merged.PageCount);
        Assert.Equal("title", merged.Info.Title);
        Assert.Equal("author", merged.Info.Author);
        Assert.Equal("subject", merged.Info.Subject);
        Assert.Equal("creator", merged.Info.Creator);
    }

    [Fact]
    public void MergeDocuments_SplitsOnTheSeparatorSetAndSkipsEmptyEntries()
    {
        PdfSharpTool tool = new PdfSharpTool();
        tool.SetStringSeparator("|");
        string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

        // Splitting on | yields two empty entries, one from || and one from the trailing |, which
        // are skipped; 1 + 2 pages gives 3.
        tool.MergeDocuments(WritePdf(1) + "||" + WritePdf(2) + "|", "", "", "", "", output);

        Assert.Equal(3, PageCount(output));
    }

    [Fact]
    public void MergeDocuments_ThrowsForAFileThatDoesNotExist()
    {
        PdfSharpTool tool = new PdfSharpTool();
        string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

        // A missing input file makes the call throw rather than return false.
        Assert.ThrowsAny<Exception>(() => tool.MergeDocuments(WritePdf(1) + tool.GetStringSeparator() + missing, "", "", "", "", output));
    }
}
