using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using MapiAdminTest;
using OPH3.Helper;

namespace WELVILIA
{
	/// <summary>
	/// Entry point of the WinForms wizard.
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main()
		{
			SettingsManager.Initialize();

			// The log sits beside the executable as "<exe path>.log.txt", as OPH3 writes it.
			Trace.Listeners.Add(new TextWriterTraceListener(new FileStream(Assembly.GetExecutingAssembly().Location + ".log.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite)));
			Trace.AutoFlush = true;
			Logging.WriteLine("EXE: " + Assembly.GetExecutingAssembly().FullName);

			Application.Run(new MainForm());
		}
	}
}
