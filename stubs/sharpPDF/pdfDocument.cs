// Stand-in for sharpPDF's pdfDocument (sharpPDF is not served): builds the document with PdfSharpCore.
using PdfSharpCore.Pdf;

namespace sharpPDF
{
    /// <summary>A PDF document: pages are added with addPage and the file is written by createPDF.</summary>
    public class pdfDocument
    {
        private readonly PdfDocument _document = new PdfDocument();

        public pdfDocument(string title, string author, bool openBookmark)
        {
            _document.Info.Title = title;
            _document.Info.Author = author;
        }

        /// <summary>Adds an A4 portrait page (sharpPDF's default).</summary>
        public pdfPage addPage()
        {
            PdfPage page = _document.AddPage();
            page.Size = PdfSharpCore.PageSize.A4;
            return new pdfPage(page);
        }

        /// <summary>Writes the document to the given file.</summary>
        public void createPDF(string outputFile)
        {
            _document.Save(outputFile);
        }
    }
}
