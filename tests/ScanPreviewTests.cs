/*
 * Each test builds a scan preview module and sends it actions only through ExecuteAction. It then
 * finds the module's viewer children by type and reads them back as text with Shown. The files are
 * real: Png saves a 4×4 bitmap and Pdf writes a short header. Both go into a random temporary
 * folder that Dispose deletes. xUnit makes a new instance of the class for each test, so each test
 * gets its own folder. The expected strings depend on the order in which each viewer added its
 * child controls.
 */
namespace PELDEBEX.Client.Scan.Preview.Tests
{
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Scan.Preview.EventArgs;
    using PELDEBEX.Library.ImageViewer;
    using PELDEBEX.Library.PDFViewer;
    using Xunit;

    /// <summary>
    /// Drives the modules as a host does, through ExecuteAction, and reads what their viewers show
    /// </summary>
    public sealed class ScanPreviewTests : System.IDisposable
    {
        private readonly string m_Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // The delete is recursive. The modules are disposed in using blocks first because a
            // shown image keeps its file open until it is unloaded.
            Directory.Delete(m_Folder, true);
        }

        private string Png(string name)
        {
            string path = Path.Combine(m_Folder, name);
            using (Bitmap bitmap = new Bitmap(4, 4))
            {
                // A real 4×4 PNG is enough for Image.FromFile to succeed.
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        private string Pdf(string name)
        {
            string path = Path.Combine(m_Folder, name);
            // The PDF viewer only opens the file and shows its name, so any content is enough.
            File.WriteAllText(path, "%PDF-1.4");
            return path;
        }

        private static void Show(BaseUserControl module, string path)
        {
            module.ExecuteAction(ActionTags.ShowScanPreview, null, new LoadScanEventArgs(path));
        }

        private static void Send(BaseUserControl module, string actionTag)
        {
            module.ExecuteAction(actionTag, null, System.EventArgs.Empty);
        }

        private static void Loading(BaseUserControl module, long total, long current)
        {
            module.ExecuteAction(ActionTags.LoadingScan, null, new LoadingScanEventArgs(total, current));
        }

        /// <summary>
        /// What a viewer shows, "|" between its parts: "picture" where its picture box holds one, else a line's text
        /// </summary>
        private static string Shown(Control viewer)
        {
            return Shown(viewer.Controls.Cast<Control>().ToArray());
        }

        private static string Shown(Control[] parts)
        {
            // Children are read in the order they were added. For the image viewer that is picture
            // box, footer, then progress, so "picture|scan.png|" means an image, its file name,
            // and no progress. For the PDF viewer it is file name, then progress.
            return string.Join("|", parts.Select(c => c is PictureBox box ? (box.Image == null ? "" : "picture") : c.Text));
        }

        [Fact]
        public void ImageIsShownInTheImageViewerWithItsFooterHiddenAndNoPdfViewer()
        {
            using (CtrlScanPreview module = new CtrlScanPreview())
            {
                Show(module, Png("scan.png"));

                CtrlImageViewer viewer = module.Controls.OfType<CtrlImageViewer>().Single();
                Assert.True(viewer.Visible);
                Assert.Equal("picture|scan.png|", Shown(viewer));
                // Controls[1] is the image viewer's footer label, the second child added.
                Assert.False(viewer.Controls[1].Visible);
                Assert.Empty(module.Controls.OfType<CtrlPDFViewer>());
            }
        }

        [Fact]
        public void PdfMakesOnePdfViewerThatIsReusedUntilAnImageSwitchesBack()
        {
            using (CtrlScanPreview module = new CtrlScanPreview())
            {
                CtrlImageViewer image = module.Controls.OfType<CtrlImageViewer>().Single();
                // The upper-case extension is expected to pick the PDF viewer as well.
                Show(module, Pdf("first.PDF"));
                CtrlPDFViewer pdf = module.Controls.OfType<CtrlPDFViewer>().Single();
                Assert.True(pdf.Visible);
                Assert.False(image.Visible);
                Assert.Equal("first.PDF|", Shown(pdf));

                Show(module, Pdf("second.pdf"));
                // Assert.Same checks that the second PDF reuses the same viewer rather than adding
                // another.
                Assert.Same(pdf, module.Controls.OfType<CtrlPDFViewer>().Single());
                Assert.Equal("second.pdf|", Shown(pdf));

                Show(module, Png("scan.png"));
                Assert.True(image.Visible);
                Assert.False(pdf.Visible);
                Assert.Equal("picture|scan.png|", Shown(image));
            }
        }

        [Fact]
        public void LoadingAndResetReachTheVisibleViewerAlone()
        {
            using (CtrlScanPreview module = new CtrlScanPreview())
            {
                Show(module, Png("scan.png"));
                Show(module, Pdf("scan.pdf"));
                CtrlImageViewer image = module.Controls.OfType<CtrlImageViewer>().Single();
                CtrlPDFViewer pdf = module.Controls.OfType<CtrlPDFViewer>().Single();

                Loading(module, 100, 40);
                // The progress text puts CURRENT before TOTAL, so Loading(100, 40) reads "Loading
                // 40 of 100". The hidden image viewer is expected to stay unchanged.
                Assert.Equal("scan.pdf|Loading 40 of 100", Shown(pdf));
                Assert.Equal("picture|scan.png|", Shown(image));

                Send(module, ActionTags.ResetScanPreview);
                Assert.Equal("|", Shown(pdf));
                Assert.Equal("picture|scan.png|", Shown(image));

                Show(module, Pdf("next.pdf"));
                Show(module, Png("next.png"));
                Loading(module, 10, 5);
                Assert.Equal("picture|next.png|Loading 5 of 10", Shown(image));
                Assert.Equal("next.pdf|", Shown(pdf));
                Send(module, ActionTags.ResetScanPreview);
                // "||" means no picture, an empty footer and empty progress. The hidden PDF viewer
                // keeps next.pdf.
                Assert.Equal("||", Shown(image));
                Assert.Equal("next.pdf|", Shown(pdf));
            }
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(true, true)]
        [InlineData(false, false)]
        [InlineData(false, true)]
        public void UnloadAndDisposingTheModuleUnloadBothViewers(bool showPdf, bool dispose)
        {
            CtrlScanPreview module = new CtrlScanPreview();
            CtrlImageViewer image = module.Controls.OfType<CtrlImageViewer>().Single();
            if (showPdf)
            {
                Show(module, Pdf("scan.pdf"));
            }
            Show(module, Png("scan.png"));
            // The children are captured before Dispose, so their text can still be read whatever
            // disposal does to the Controls collections.
            Control[] imageParts = image.Controls.Cast<Control>().ToArray();
            // SingleOrDefault returns null when no PDF was shown, because the PDF viewer is
            // expected to exist only once a PDF has been loaded.
            CtrlPDFViewer pdf = module.Controls.OfType<CtrlPDFViewer>().SingleOrDefault();
            Control[] pdfParts = pdf?.Controls.Cast<Control>().ToArray();

            if (dispose)
            {
                module.Dispose();
            }
            else
            {
                Send(module, ActionTags.UnloadScanPreview);
            }

            Assert.Equal("||", Shown(imageParts));
            // Without a PDF viewer there is nothing to read, so null is expected.
            Assert.Equal(showPdf ? "|" : null, pdfParts == null ? null : Shown(pdfParts));
            module.Dispose();
        }

        [Fact]
        public void OlderModuleHandlesTheSameFourTags()
        {
            // The same four tags are sent to ctrlScanPreview, and it is expected to give the same
            // results.
            using (ctrlScanPreview module = new ctrlScanPreview())
            {
                CtrlImageViewer image = module.Controls.OfType<CtrlImageViewer>().Single();
                Show(module, Png("scan.png"));
                Show(module, Pdf("SCAN.PDF"));
                CtrlPDFViewer pdf = module.Controls.OfType<CtrlPDFViewer>().Single();
                Assert.False(image.Visible);

                Loading(module, 100, 40);
                Assert.Equal("SCAN.PDF|Loading 40 of 100", Shown(pdf));
                Send(module, ActionTags.ResetScanPreview);
                Assert.Equal("|", Shown(pdf));
                Assert.Equal("picture|scan.png|", Shown(image));

                Send(module, ActionTags.UnloadScanPreview);
                Assert.Equal("||", Shown(image));
            }
        }
    }
}
