namespace PELDEBEX.Client.Scan.Preview
{
#pragma warning disable CA1707 // Identifiers should not contain underscores
    partial class CtrlScanPreview
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CtrlScanPreview";
            this.Size = new System.Drawing.Size(624, 408);
        }

        #endregion
    }
#pragma warning restore CA1707 // Identifiers should not contain underscores
}
