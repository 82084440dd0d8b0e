// Stand-in for the client's image viewer library: a small working viewer built on Windows Forms.
namespace PELDEBEX.Library.ImageViewer
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Shows an image file zoomed to fit, with a footer line naming the file and a progress line
    /// </summary>
    public class CtrlImageViewer : UserControl
    {
        private readonly PictureBox m_PictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };

        private readonly Label m_Footer = new Label { Dock = DockStyle.Bottom };

        private readonly Label m_Progress = new Label { Dock = DockStyle.Top };

        public CtrlImageViewer()
        {
            Controls.Add(m_PictureBox);
            Controls.Add(m_Footer);
            Controls.Add(m_Progress);
        }

        public void SetFooterVisible(bool visible)
        {
            m_Footer.Visible = visible;
        }

        /// <summary>
        /// Shows the image file; it stays open until another one is shown or the viewer is unloaded
        /// </summary>
        public void OnLoad(string path)
        {
            Image image = Image.FromFile(path);
            Unload();
            m_PictureBox.Image = image;
            m_Footer.Text = Path.GetFileName(path);
        }

        public void Loading(int total, int current)
        {
            m_Progress.Text = string.Format("Loading {0} of {1}", current, total);
        }

        /// <summary>
        /// Leaves the viewer empty: no picture and no progress
        /// </summary>
        public void Reset()
        {
            Unload();
            m_Progress.Text = string.Empty;
        }

        /// <summary>
        /// Releases the loaded image and its file
        /// </summary>
        public void Unload()
        {
            Image image = m_PictureBox.Image;
            m_PictureBox.Image = null;
            m_Footer.Text = string.Empty;
            image?.Dispose();
        }
    }
}
