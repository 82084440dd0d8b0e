// Stand-in for the client's PDF viewer library: the renderer is not rebuilt, so this shows only the file's name.
namespace PELDEBEX.Library.PDFViewer
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Names the PDF file it was given, with a progress line; renders nothing
    /// </summary>
    public class CtrlPDFViewer : UserControl
    {
        private readonly Label m_FileName = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        private readonly Label m_Progress = new Label { Dock = DockStyle.Top };

        public CtrlPDFViewer()
        {
            Controls.Add(m_FileName);
            Controls.Add(m_Progress);
        }

        /// <summary>
        /// Opens the file as the renderer would, so a file that can't be read fails here too, and names it
        /// </summary>
        public void LoadFile(string path)
        {
            File.OpenRead(path).Dispose();
            m_FileName.Text = Path.GetFileName(path);
        }

        public void Loading(int total, int current)
        {
            m_Progress.Text = string.Format("Loading {0} of {1}", current, total);
        }

        /// <summary>
        /// Leaves the viewer empty: no file and no progress
        /// </summary>
        public void Reset()
        {
            Unload();
            m_Progress.Text = string.Empty;
        }

        public void Unload()
        {
            m_FileName.Text = string.Empty;
        }
    }
}
