/*
 * Shows a scan preview in either an image viewer or a PDF viewer, reacting to action tags whose
 * handlers are registered in the constructor. The image viewer is created and shown at
 * construction. The PDF viewer is created only when the first .pdf path arrives and is then
 * reused. Both viewers fill the same area, and each viewer's Visible flag records which one is
 * active, so loading progress and reset go only to the visible viewer. Unloading reaches both
 * viewers, and module disposal uses the same path.
 */
namespace PELDEBEX.Client.Scan.Preview
{
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Attributes;
    using PELDEBEX.Client.Framework.Scan.Preview.EventArgs;
    using PELDEBEX.Library.ImageViewer;
    using PELDEBEX.Library.PDFViewer;
    using PELDEBEX.Utils.Common;

    /// <summary>
    /// CtrlScanPreview
    /// </summary>
    [Module("Scan.Preview.Modules.CtrlScanPreview",AllowMultipleInstances = true)]
    public sealed partial class CtrlScanPreview : BaseUserControl
    {

        /// <summary>
        /// Assigned once in InitControl and never replaced, so the show handler uses it without a
        /// null check.
        /// </summary>
        private CtrlImageViewer m_CtrlImageViewer;

        /// <summary>
        /// Stays null until a PDF is first shown, which is why every handler checks it for null.
        /// </summary>
        private CtrlPDFViewer m_CtrlPDFViewer;

        /// <summary>
        /// CtrlScanPreview
        /// </summary>
        public CtrlScanPreview()
        {
            InitializeComponent();
            // Runs before RegisterHandlers, so the image viewer already exists before any handler
            // is registered.
            InitControl();
            RegisterHandlers();
        }

        private void InitControl()
        {
            SuspendLayout();
            m_CtrlImageViewer = new CtrlImageViewer();
            m_CtrlImageViewer.SetFooterVisible(false);
            m_CtrlImageViewer.Dock = DockStyle.Fill;
            Controls.Add(m_CtrlImageViewer);
            m_CtrlImageViewer.Visible = true;
            ResumeLayout(false);
        }

        #region Overriden BaseUserControl methods

        /// <summary>
        /// Register event handlers
        /// </summary>
        public override void RegisterHandlers()
        {
            AddSupportedAction(ActionTags.ShowScanPreview, OnShowScanPreview, false);
            AddSupportedAction(ActionTags.LoadingScan, OnLoading, false);
            AddSupportedAction(ActionTags.ResetScanPreview, OnResetScanPreview, false);
            AddSupportedAction(ActionTags.UnloadScanPreview, OnUnload, false);
        }

        private System.EventArgs OnShowScanPreview(string actionTag, object sender, System.EventArgs e)
        {
            LoadScanEventArgs args = (LoadScanEventArgs)e;

            // Only a .pdf extension selects the PDF viewer; any other extension, or none, goes to
            // the image viewer.
            if (StringUtils.EqualsInvariant(System.IO.Path.GetExtension(args.BinaryFilePath), ".pdf"))
            {
                if (m_CtrlPDFViewer == null)
                {
                    m_CtrlPDFViewer = new CtrlPDFViewer
                    {
                        Dock = DockStyle.Fill,
                    };

                    // Added to Controls once; later PDFs only switch visibility and reload.
                    Controls.Add(m_CtrlPDFViewer);
                }

                // Visibility is switched before loading, so later OnLoading and OnResetScanPreview
                // calls reach this viewer.
                m_CtrlPDFViewer.Visible = true;
                if (m_CtrlImageViewer != null)
                {
                    m_CtrlImageViewer.Visible = false;
                }
                
                m_CtrlPDFViewer.LoadFile(args.BinaryFilePath);
            }
            else
            {
                m_CtrlImageViewer.Visible = true;
                if (m_CtrlPDFViewer != null)
                {
                    m_CtrlPDFViewer.Visible = false;
                }
                
                m_CtrlImageViewer.OnLoad(args.BinaryFilePath);
            }

            return System.EventArgs.Empty;
        }

        private System.EventArgs OnLoading(string actionTag, object sender, System.EventArgs e)
        {
            LoadingScanEventArgs args = (LoadingScanEventArgs)e;

            // The image viewer is checked first; after any show, only one viewer is visible, and
            // before the first show only the image viewer exists.
            if (m_CtrlImageViewer != null && m_CtrlImageViewer.Visible)
            {
                m_CtrlImageViewer.Loading((int)args.TotalSize, (int)args.CurrentSize);
            }
            else if (m_CtrlPDFViewer != null && m_CtrlPDFViewer.Visible)
            {
                m_CtrlPDFViewer.Loading((int)args.TotalSize, (int)args.CurrentSize);
            }
            
            return System.EventArgs.Empty;
        }

        private System.EventArgs OnResetScanPreview(string actionTag, object sender, System.EventArgs e)
        {
            if (m_CtrlImageViewer != null && m_CtrlImageViewer.Visible)
            {
                m_CtrlImageViewer.Reset();
            }
            else if (m_CtrlPDFViewer != null && m_CtrlPDFViewer.Visible)
            {
                m_CtrlPDFViewer.Reset();
            }
            return System.EventArgs.Empty;
        }

        private System.EventArgs OnUnload(string actionTag, object sender, System.EventArgs e)
        {
            // Both viewers are unloaded whatever their visibility; the null-conditional skips a
            // PDF viewer that was never created.
            m_CtrlPDFViewer?.Unload();
            m_CtrlImageViewer?.Unload();
            return System.EventArgs.Empty;
        }

        /// <summary>
        /// When detaching plugin from the system, unload the viewers
        /// </summary>
        protected override void DisposeModule()
        {
            // Passing nulls works because OnUnload reads none of its arguments.
            OnUnload(null, null, null);
        }

        #endregion

        #region Dispose Events
        /// <summary>
        /// Dispose components
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The components container is created in InitializeComponent and disposed only on an
            // explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
