/*
 * A scan preview panel that shows a file either in an image viewer or, for files with a .PDF
 * extension, in a PDF viewer. Both viewers fill the same docked space. The host drives the panel
 * through four string-keyed actions registered at construction: load picks a viewer and hides the
 * other, loading forwards progress, reset clears the visible viewer, and unload releases both. The
 * image viewer is created up front, while the PDF viewer is created on the first PDF load and then
 * reused. Module disposal goes through the same unload path.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Scan.Preview.EventArgs;
using PELDEBEX.Library.ImageViewer;
using System.IO;
using PELDEBEX.Library.PDFViewer;
namespace PELDEBEX.Client.Scan.Preview
{
    /// <summary>
    /// Registered as a module that may have several instances, and each instance holds its own pair
    /// of viewers.
    /// </summary>
    [Module("Scan.Preview.Modules.ctrlScanPreview", AllowMultipleInstances = true)]
    public sealed class ctrlScanPreview : BaseUserControl
    {

        #region Members 
        CtrlImageViewer m_ctrlImageViewer;
        CtrlPDFViewer m_ctrlPDFViewer;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        public ctrlScanPreview()
        {
            InitializeComponent();

            // The image viewer is built before the actions are registered, so any routed action
            // finds it already present.
            InitControls();
            RegisterHandlers();
        }
        #endregion

        #region PELDEBEX.Client.Framework.BaseUserControl
        private void InitControls()
        {
            // Suspending layout batches the docking and adding steps, and ResumeLayout(false) does
            // not force an immediate layout pass.
            this.SuspendLayout();
            m_ctrlImageViewer = new CtrlImageViewer();
            m_ctrlImageViewer.SetFooterVisible(false);
            m_ctrlImageViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(m_ctrlImageViewer);
            m_ctrlImageViewer.Visible = true;
            this.ResumeLayout(false);
        }

        public override void RegisterHandlers()
        {
            AddSupportedAction(
                "Scan.Preview.SupportedKeys.Load",
                this.OnLoad);
            AddSupportedAction(
                "Scan.Preview.SupportedKeys.Loading",
                this.OnLoading);
            AddSupportedAction(
                "Scan.Preview.SupportedKeys.Reset",
                this.OnReset);
            AddSupportedAction(
                "Scan.Preview.SupportedKeys.Unload",
                this.OnUnload);
        }
        #endregion PELDEBEX.Client.Framework.BaseUserControl

        #region EventHandlers
        private EventArgs OnLoad(
             string key,
             object sender,
             EventArgs e)
        {
            LoadScanEventArgs arg = (LoadScanEventArgs)e;
            // Upper-casing makes the match case-insensitive, so "scan.pdf" and "SCAN.PDF" both go
            // to the PDF viewer, while other extensions, or none, go to the image viewer.
            if (Path.GetExtension(arg.BinaryFilePath).ToUpper() == ".PDF")
            {
                // Created only on the first PDF load and then kept, so later PDF loads reuse the
                // same control.
                if (m_ctrlPDFViewer == null)
                {
                    m_ctrlPDFViewer = new CtrlPDFViewer();
                    m_ctrlPDFViewer.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.Controls.Add(m_ctrlPDFViewer);
                }
                m_ctrlPDFViewer.Visible = true;
                // Only one viewer is left visible, and OnLoading and OnReset rely on that
                // visibility to choose their target.
                if (m_ctrlImageViewer != null) m_ctrlImageViewer.Visible = false;
                m_ctrlPDFViewer.LoadFile(arg.BinaryFilePath);
            }
            else
            {
                m_ctrlImageViewer.Visible = true;
                if (m_ctrlPDFViewer != null) m_ctrlPDFViewer.Visible = false;
                m_ctrlImageViewer.OnLoad(arg.BinaryFilePath);
            }
            return null;
        }

        private EventArgs OnLoading(
             string key,
             object sender,
             EventArgs e)
        {
            LoadingScanEventArgs arg = (LoadingScanEventArgs)e;
            // Progress goes only to the visible viewer, which is the one picked by the last load,
            // and the image viewer is checked first; if neither is visible, nothing happens.
            if (m_ctrlImageViewer != null && m_ctrlImageViewer.Visible)
                m_ctrlImageViewer.Loading((int)arg.TotalSize, (int)arg.CurrentSize);
            else if (m_ctrlPDFViewer != null && m_ctrlPDFViewer.Visible)
                m_ctrlPDFViewer.Loading((int)arg.TotalSize, (int)arg.CurrentSize);
            return null;
        }

        private EventArgs OnReset(
             string key,
             object sender,
             EventArgs e)
        {
            // Resets only the viewer picked by the last load, using the same visibility order as
            // OnLoading.
            if (m_ctrlImageViewer != null && m_ctrlImageViewer.Visible)
                m_ctrlImageViewer.Reset();
            else if (m_ctrlPDFViewer != null && m_ctrlPDFViewer.Visible)
                m_ctrlPDFViewer.Reset();
            return null;
        }
        private EventArgs OnUnload(
             string key,
             object sender,
             EventArgs e)
        {
            // Both viewers are unloaded whether or not they are visible, because a hidden viewer
            // may still hold an earlier file.
            if (this.m_ctrlPDFViewer != null)
                this.m_ctrlPDFViewer.Unload();
            if(this.m_ctrlImageViewer != null)
                this.m_ctrlImageViewer.Unload();
            return null;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and the viewers are disposed by the
            // base class as child controls in Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void DisposeModule()
        {
            // Null arguments are safe here because OnUnload never reads its parameters.
            OnUnload(null, null, null);
        }

        #region Windows Form Designer generated code

       /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ctrlScanPreview";
            this.Size = new System.Drawing.Size(624, 408);

        }

        #endregion
   }
}
