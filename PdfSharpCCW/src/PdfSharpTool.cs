using System;
using System.Runtime.InteropServices;


using PdfSharp;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace PdfSharpCCW
{
    /// <summary>
    /// COM-visible dual interface, so callers can bind to these members either through the vtable
    /// or by name at run time.
    /// </summary>
    [Guid("C71D2DCA-C4CB-4139-9FE3-CF56E8E8CF55"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPdfSharpTool
    {
        bool MergeDocuments(
                        String inputFiles, 
                        String docCreator,
                        String docAuthor,
                        String docSubject,
                        String docTitle,
                        String outputFile);
        String GetStringSeparator();
        void SetStringSeparator(String Separator);
    }

    [Guid("8280C167-2AE4-4248-8918-48A91DD37522"), ProgId("PdfSharpCCW.PdfSharpTool")]
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), ComDefaultInterface(typeof(IPdfSharpTool))]
    public class PdfSharpTool : IPdfSharpTool
    {
        /// <summary>
        /// Separator used to split the single path string given to MergeDocuments into separate
        /// file paths.
        /// </summary>
        private string stringSeparator = "¤";
        
        public bool MergeDocuments(string inputFiles, string docCreator, string docAuthor, string docSubject, string docTitle, string outputFile)
        {
            if (inputFiles == null)
            {
                // A null list is treated as empty, which leads to saving a document with no pages.
                inputFiles = "";
            }
            // Empty entries are dropped, so "a.pdf", separator, separator, "b.pdf", separator
            // yields just two paths.
            string[] files = inputFiles.Split(new string[1] { stringSeparator }, StringSplitOptions.RemoveEmptyEntries);
            PdfDocument outPdf = new PdfDocument();
            outPdf.Info.Creator = docCreator;
            outPdf.Info.Author = docAuthor;
            outPdf.Info.Subject = docSubject;
            outPdf.Info.Title = docTitle;
            foreach (string file in files)
            {
                // Import mode opens the source so its pages can be added to another document.
                PdfDocument inputPdf = PdfReader.Open(file, PdfDocumentOpenMode.Import);
                int count = inputPdf.PageCount;
                for (int i = 0; i < count; i++)
                {
                    PdfPage page = inputPdf.Pages[i];
                    outPdf.AddPage(page);
                }
            }
            outPdf.Save(outputFile);
            // Failures surface as exceptions rather than a false result.
            return true;
        }

        public String GetStringSeparator()
        {
            return stringSeparator;
        }

        public void SetStringSeparator(string Separator)
        {
            // The new separator applies to later MergeDocuments calls on this instance.
            stringSeparator = Separator;
        }

    }
    
}
