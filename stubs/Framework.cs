// Stand-in for the client's module framework, the host that loads modules and sends them actions.
// Plain: a host calls ExecuteAction and the handler runs at once, on the caller's thread.
namespace PELDEBEX.Client.Framework
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Handles one action sent to a module
    /// </summary>
    public delegate System.EventArgs ActionModuleHandler(string actionTag, object sender, System.EventArgs e);

    /// <summary>
    /// Tags of the actions a scan preview module handles
    /// </summary>
    public static class ActionTags
    {
        public const string ShowScanPreview = "Scan.Preview.SupportedKeys.Load";
        public const string LoadingScan = "Scan.Preview.SupportedKeys.Loading";
        public const string ResetScanPreview = "Scan.Preview.SupportedKeys.Reset";
        public const string UnloadScanPreview = "Scan.Preview.SupportedKeys.Unload";
    }

    /// <summary>
    /// A module: a control that registers handlers for the actions it supports
    /// </summary>
    public abstract class BaseUserControl : UserControl
    {
        private readonly Dictionary<string, ActionModuleHandler> m_Handlers = new Dictionary<string, ActionModuleHandler>();

        public abstract void RegisterHandlers();

        /// <summary>
        /// Called when the framework detaches the module
        /// </summary>
        protected abstract void DisposeModule();

        /// <summary>
        /// Registers the handler of an action; this stand-in runs every handler at once, whatever isAsync says
        /// </summary>
        protected void AddSupportedAction(string actionTag, ActionModuleHandler handler, bool isAsync = false)
        {
            m_Handlers[actionTag] = handler;
        }

        /// <summary>
        /// Sends an action to the module and returns what its handler returns
        /// </summary>
        public System.EventArgs ExecuteAction(string actionTag, object sender, System.EventArgs e)
        {
            return m_Handlers[actionTag](actionTag, sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeModule();
            }
            base.Dispose(disposing);
        }
    }
}

namespace PELDEBEX.Client.Framework.Attributes
{
    /// <summary>
    /// Names a module for the framework
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ModuleAttribute : System.Attribute
    {
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool AllowMultipleInstances { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Scan.Preview.EventArgs
{
    /// <summary>
    /// Asks a preview module to show a scan file
    /// </summary>
    public class LoadScanEventArgs : System.EventArgs
    {
        public LoadScanEventArgs(string binaryFilePath)
        {
            BinaryFilePath = binaryFilePath;
        }

        public string BinaryFilePath { get; }
    }

    /// <summary>
    /// How much of a scan file has been loaded
    /// </summary>
    public class LoadingScanEventArgs : System.EventArgs
    {
        public LoadingScanEventArgs(long totalSize, long currentSize)
        {
            TotalSize = totalSize;
            CurrentSize = currentSize;
        }

        public long TotalSize { get; }

        public long CurrentSize { get; }
    }
}
