using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

using MapiAdminTest;
using OPH3.Helper;

namespace OPH3
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App
	{
		/// <summary>
		/// Guards the one-time setup below: the log listener and the Outlook bitness probe.
		/// </summary>
		bool firstRun = true;

		protected override void OnStartup(StartupEventArgs e)
		{
			try
			{
				SettingsManager.Initialize();

				if (firstRun)
				{
					// The log sits beside the executable as "<exe path>.log.txt". Append adds to
					// the end of an existing file, and FileShare.ReadWrite lets another instance
					// open it too.
					Trace.Listeners.Add(new TextWriterTraceListener(new FileStream(Assembly.GetExecutingAssembly().Location + ".log.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite)));
					Trace.AutoFlush = true;

					Logging.WriteLine("EXE: " + Assembly.GetExecutingAssembly().FullName);
					Logging.WriteLine("OS: " + OphEnvironment.GetWindowsVersionName());
					// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this logs 32
					// or 64.
					Logging.WriteLine("Application runs at " + (IntPtr.Size*8) + " bit mode.");
					Mapi.IsMapi32 = OphEnvironment.GetOutlookBitness() == 32;

					firstRun = false;
				}

				// && binds tighter than ||: relaunch when a 64-bit process meets 32-bit MAPI, or
				// whenever no Outlook executable is found.
				if ((IntPtr.Size > 4) && Mapi.IsMapi32 || string.IsNullOrEmpty(OphEnvironment.GetOutlookExecutable()))
				{
					Logging.WriteLine(
						"32 bit Mapi runs on 64 bit OS or cannot find the Outlook executable. Launch the 32 bit version instead.");
					// OPH32.exe is skipped if the command line already names it, so the 32-bit
					// build never relaunches itself; WELVILIA.exe is the fallback. Both are looked up
					// in the current directory.
					string oph32 = File.Exists("OPH32.exe") && Environment.CommandLine.IndexOf("OPH32.exe", StringComparison.InvariantCultureIgnoreCase) < 0
						? "OPH32.exe"
						: File.Exists("WELVILIA.exe") ? "WELVILIA.exe" : null;
					if (oph32 != null)
					{
						Process p = Process.Start(oph32);
						if (p != null)
						{
							// Blocks until the child exits, then this process shuts down.
							p.WaitForExit();
						}
						else
						{
							Logging.WriteLine("Fail to launch 32 bit executable.");
						}
					}
					else
					{
						Logging.WriteLine("32 bit executable is not found.");
					}
					Shutdown();
					return;
				}

				StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);

				base.OnStartup(e);
			}
			catch (Exception ex)
			{
				// The box shows the innermost exception, the same one WriteException logs.
				Exception e2 = ex;
				while (e2.InnerException != null)
				{
					// Show the inner most exception
					e2 = e2.InnerException;
				}
				MessageBox.Show(string.Format(OPH3.Properties.Resources.MSG_FAILTOLAUNCHOPH, e2.Message), OPH3.Properties.Resources.TITLE_ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
				try
				{
					// Logging failures are swallowed so the error path cannot throw again.
					Logging.WriteException(ex);
				}
				catch
				{
					// Exception cannot be logged!
				}
				Shutdown();
			}
		}

		private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				// e.Handled stays false, so WPF still treats the exception as unhandled after it
				// is logged.
				Logging.WriteException("Unhandled thread exception", e.Exception);
			}
			catch (Exception)
			{
				// Exception cannot be logged!
			}
		}
	}
}
