using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WELVILIA;
using WELVILIA.Framework;

namespace Oph.Tests
{
    static class Repo
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the binaries to the folder that holds Oph.sln. TrimEnd makes
            // GetDirectoryName drop a folder rather than only the slash. Past the root the path
            // becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Oph.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }

    /// <summary>
    /// The Outlook stand-in that stubs/prepare.sh builds, one build for each Outlook version.
    /// </summary>
    static class OutlookStandIn
    {
        public static string PathOf(int version)
        {
            // For example, version 15 gives stubs/Outlook/bin/15/OUTLOOK.exe under the root.
            return Path.Combine(Repo.Root, "stubs", "Outlook", "bin", version.ToString(), "OUTLOOK.exe");
        }

        public static string Run(int version, string arguments)
        {
            using (Process process = Start(version, arguments))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// A running mail client: it ends when its standard input is closed.
        /// </summary>
        public static Process StartOpen()
        {
            // Runs bin/OUTLOOK itself rather than mono, so the process is named OUTLOOK. It waits
            // up to 100 × 50 ms = 5 s for the process and returns even if it never appears.
            Process process = Start(Path.Combine(Repo.Root, "stubs", "Outlook", "bin", "OUTLOOK"), 15, string.Empty);
            for (int wait = 0; wait < 100 && Process.GetProcessesByName("OUTLOOK").Length == 0; wait++)
                Thread.Sleep(50);
            return process;
        }

        static Process Start(int version, string arguments)
        {
            return Start("mono", version, arguments);
        }

        static Process Start(string runtime, int version, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(runtime, "\"" + PathOf(version) + "\" " + arguments);
            info.UseShellExecute = false;
            // Input is redirected so that closing it ends a process started by StartOpen.
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            return Process.Start(info);
        }

        public static void Register(int version)
        {
            Run(version, "/regserver");
        }

        public static void Unregister()
        {
            // false: an absent key is not an error.
            Registry.ClassesRoot.DeleteSubKeyTree(@"Outlook.Application\CurVer", false);
        }

        /// <summary>
        /// What the stand-in logged of its starts after the given length of its log.
        /// </summary>
        public static string StartsAfter(long length, string expected)
        {
            // Only the log of the version 15 build is read.
            string log = PathOf(15) + ".log.txt";
            // Polls up to 100 × 100 ms = 10 s. On timeout it still returns the text, so the assert
            // can show it.
            for (int wait = 0; wait < 100; wait++)
            {
                // length must come from LogLength before the action. A longer value than the log
                // makes Substring throw.
                string text = File.ReadAllText(log).Substring((int)length);
                if (text.Contains(expected))
                    return text;
                Thread.Sleep(100);
            }
            return File.ReadAllText(log).Substring((int)length);
        }

        public static long LogLength()
        {
            FileInfo log = new FileInfo(PathOf(15) + ".log.txt");
            // 0 while the log does not exist, so a first start counts from the beginning.
            return log.Exists ? log.Length : 0;
        }
    }

    /// <summary>
    /// The hosted Exchange stand-in that stubs/prepare.sh starts (stubs/owa/server.py).
    /// </summary>
    static class OwaStandIn
    {
        public const string Server = "localhost:8443";

        /// <summary>
        /// The requests that the stand-in logged while the action ran, a line each.
        /// </summary>
        public static string RequestsDuring(Action action)
        {
            string log = Path.Combine(Repo.Root, "stubs", "owa", "run", "access.log");
            // The length before the action marks where its requests begin, so the log must already
            // exist.
            long length = new FileInfo(log).Length;
            action();
            // FileShare.ReadWrite allows this open while the server still holds the log for
            // writing.
            using (FileStream stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(length, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }

    static class Profiles
    {
        public const string Key = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";

        public static void Delete(string name)
        {
            // false: deleting an absent profile is not an error.
            Registry.CurrentUser.DeleteSubKeyTree(Key + "\\" + name, false);
        }

        public static RegistryKey Open(string name)
        {
            return Registry.CurrentUser.OpenSubKey(Key + "\\" + name);
        }

        /// <summary>
        /// Reads the store's default profile; sets it first when given a value. Mono's registry
        /// loses a key's values when another handle to it closes: each call opens its own handle.
        /// </summary>
        public static object Default(object value)
        {
            using (RegistryKey profiles = Registry.CurrentUser.CreateSubKey(Key))
            {
                if (value != null)
                    profiles.SetValue("DefaultProfile", value);
                // Read through the same handle that wrote it.
                return profiles.GetValue("DefaultProfile");
            }
        }
    }

    /// <summary>
    /// Runs test code on one UI thread with a message loop, as the program runs. While the code
    /// runs, each modal dialog that opens is handed to the given answer; without one the dialog
    /// is closed and the run fails.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Started once, on first use of Ui. Every run shares this thread.
        /// </summary>
        static readonly Control marshal = StartThread();

        static Control StartThread()
        {
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(delegate()
            {
                control = new Control();
                control.CreateControl();
                // Reading Handle creates the window on this thread, so Invoke from other threads
                // reaches this loop.
                IntPtr handle = control.Handle;
                ready.Set();
                // A loop with no form that runs until the process ends. IsBackground keeps it from
                // holding the process open.
                Application.Run();
            });
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Waits so that marshal is set before it is returned.
            ready.WaitOne();
            return control;
        }

        public static void Run(Action action)
        {
            Run(action, null);
        }

        public static void Run(Action action, Action<Form> answer)
        {
            Exception error = null;
            string unexpected = null;
            // Invoke blocks the caller until the action ends on the UI thread.
            marshal.Invoke(new MethodInvoker(delegate
            {
                ArrayList seen = new ArrayList();
                // A forms timer ticks on this same thread, so it runs only while the action pumps
                // messages, as a modal dialog does.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Iterates over a copy, because closing a form changes OpenForms.
                    foreach (Form form in new ArrayList(Application.OpenForms))
                    {
                        // Each dialog is handled only once, even if it stays open across several
                        // ticks.
                        if (!form.Modal || !form.Visible || seen.Contains(form))
                            continue;
                        seen.Add(form);
                        if (answer != null)
                            answer(form);
                        else
                        {
                            unexpected = form.Text;
                            form.Close();
                        }
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Caught on the UI thread and rethrown on the caller's, with
                    // ExceptionDispatchInfo keeping its stack.
                    error = e;
                }
                timer.Stop();
                timer.Dispose();
            }));
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            // Checked after the error, so an exception from the action takes precedence.
            if (unexpected != null)
                throw new InvalidOperationException("Unexpected dialog: " + unexpected);
        }

        public static void Click(Form dialog, string button)
        {
            foreach (Control control in dialog.Controls)
            {
                // Matched by Text here, but by Name in Wizard.Click.
                if (control is Button && control.Text == button)
                {
                    ((Button)control).PerformClick();
                    return;
                }
            }
            throw new InvalidOperationException("No button " + button + " on " + dialog.Text);
        }

        /// <summary>
        /// Raises a protected event method, as a click of the user does.
        /// </summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            // Only methods taking a single EventArgs fit, such as OnClick. An unknown name leaves
            // GetMethod null, and the call then throws.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { args });
        }

        public static T Field<T>(object instance, string name)
        {
            return (T)instance.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instance);
        }
    }

    /// <summary>
    /// The program's main window, shown; use it on the UI thread.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        public readonly MainForm Form;
        public readonly PageContainer Container;

        public Wizard()
        {
            Form = new MainForm();
            // The page container must be the form's first control.
            Container = (PageContainer)Form.Controls[0];
            Form.Show();
            // Lets the shown form finish its first layout and events before the test acts.
            Application.DoEvents();
        }

        public Page Page
        {
            get { return Container.CurrentPage; }
        }

        public bool IsOpen
        {
            get { return !Form.IsDisposed && Form.Visible; }
        }

        public void Click(string button)
        {
            Button found = Array.Find(Page.Buttons, delegate(Button b) { return b.Name == button; });
            if (found == null)
                throw new InvalidOperationException("No button " + button + " on " + Page.Name);
            found.PerformClick();
            // Pumps once so that the click's follow-up, such as a page change, has run.
            Application.DoEvents();
        }

        public bool IsShown(string button)
        {
            return Array.Find(Page.Buttons, delegate(Button b) { return b.Name == button; }).Visible;
        }

        public T Control<T>(string name) where T : Control
        {
            // Takes the first match anywhere in the page's tree. With no match, indexing throws.
            return (T)Page.Controls.Find(name, true)[0];
        }

        public string Error(string control)
        {
            return Ui.Field<ErrorProvider>(Page, "errorProvider").GetError(Control<Control>(control));
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                // Set before Close, so it is in place while the form closes.
                Form.ReadyToClose = true;
                Form.Close();
                Form.Dispose();
            }
        }
    }

    sealed class LogCapture : IDisposable
    {
        readonly StringWriter text = new StringWriter();
        readonly TextWriterTraceListener listener;

        public LogCapture()
        {
            listener = new TextWriterTraceListener(text);
            Trace.Listeners.Add(listener);
            // AutoFlush makes each line reach the writer at once, with no Flush call.
            Trace.AutoFlush = true;
        }

        public override string ToString()
        {
            return text.ToString();
        }

        public void Dispose()
        {
            // The listener is removed but the writer is not disposed, so the captured text stays
            // readable.
            Trace.Listeners.Remove(listener);
        }
    }
}
