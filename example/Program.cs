// Example host: shows CtrlScanPreview in a window and sends it the actions typed on standard input.
namespace PELDEBEX.Client.Scan.Preview.Example
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    using PELDEBEX.Client.Framework;
    using PELDEBEX.Client.Framework.Scan.Preview.EventArgs;

    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the main thread to be a single-threaded apartment. Application.Run
        /// below depends on this, and so do controls such as the viewers.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The form's client size is taken from the module's default size, so the window opens
            // at the module's own size. DockStyle.Fill then makes the module follow any later
            // resizing.
            CtrlScanPreview module = new CtrlScanPreview { Dock = DockStyle.Fill };
            Form form = new Form { Text = "Scan preview", ClientSize = module.Size };
            form.Controls.Add(module);
            // The reader thread is a background thread, so a Console.ReadLine that is still
            // blocked cannot keep the process alive after the window closes.
            Thread reader = new Thread(() => Read(form, module)) { IsBackground = true };
            // The reader starts only on Load, when the form's handle exists. Invoke on a form
            // without a handle throws InvalidOperationException.
            form.Load += (sender, e) => reader.Start();
            Application.Run(form);
        }

        /// <summary>
        /// Sends each line of standard input on the window's thread, then closes the window, which disposes the module
        /// </summary>
        private static void Read(Form form, BaseUserControl module)
        {
            try
            {
                string line;
                // ReadLine returns null when standard input ends, for example at the end of a
                // piped file. The loop stops there.
                while ((line = Console.ReadLine()) != null)
                {
                    // Invoke blocks until Send has finished on the window's thread. This means
                    // lines are handled one at a time and in order. It also means the captured
                    // line variable cannot change while it is in use.
                    form.Invoke((Action)(() => Send(module, line)));
                }
                form.Invoke((Action)form.Close);
            }
            catch (InvalidOperationException)
            {
                // The window was closed first, which ends the program.
            }
        }

        private static void Send(BaseUserControl module, string line)
        {
            try
            {
                // Splitting into at most two parts keeps spaces inside the rest. For example,
                // "show C:\my scans\a.png" gives the action "show" and the path "C:\my
                // scans\a.png". An empty line gives an empty action, which falls to default.
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
                switch (words[0])
                {
                    case "show":
                        module.ExecuteAction(ActionTags.ShowScanPreview, null, new LoadScanEventArgs(rest));
                        break;
                    case "loading":
                        // Empty entries are removed, so "loading 100   40" still gives TOTAL 100
                        // and CURRENT 40.
                        string[] sizes = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (sizes.Length != 2)
                        {
                            throw new FormatException("loading takes TOTAL and CURRENT");
                        }
                        // long.Parse throws FormatException or OverflowException on bad numbers.
                        // The catch below reports either one.
                        module.ExecuteAction(ActionTags.LoadingScan, null, new LoadingScanEventArgs(long.Parse(sizes[0]), long.Parse(sizes[1])));
                        break;
                    case "reset":
                        module.ExecuteAction(ActionTags.ResetScanPreview, null, System.EventArgs.Empty);
                        break;
                    case "unload":
                        module.ExecuteAction(ActionTags.UnloadScanPreview, null, System.EventArgs.Empty);
                        break;
                    default:
                        throw new FormatException("unknown action '" + words[0] + "': use show, loading, reset or unload");
                }
            }
            catch (Exception ex)
            {
                // Every failure is written with its line, including any exception from the
                // module's handler. Because the exception is caught here, Invoke does not rethrow
                // it and the reader keeps going.
                Console.Error.WriteLine("{0}: {1}: {2}", line, ex.GetType().Name, ex.Message);
            }
        }
    }
}
