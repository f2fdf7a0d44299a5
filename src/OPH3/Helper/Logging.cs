/*
 * Writes timestamped lines and exception details to the Trace listeners under one shared lock, so
 * writes from several threads don't interleave.
 */
using System;
using System.Diagnostics;

namespace OPH3.Helper
{
	static class Logging
	{
		static readonly object SyncLock = new object();

		public static void WriteException(Exception e)
		{
			// Monitor locks are re-entrant, so nested calls from the other overloads do not
			// deadlock.
			lock (SyncLock)
			{
				if (e.InnerException != null)
				{
					// Recurses down to the innermost exception; the outer messages and stack
					// traces are not written.
					WriteException(e.InnerException);
				}
				else
				{
					// These two lines carry no timestamp, unlike WriteLine.
					Trace.WriteLine(string.IsNullOrEmpty(e.Message) ? "{Message of Exception is not available.}" : e.Message);
					Trace.WriteLine(string.IsNullOrEmpty(e.StackTrace) ? "{Stack Trace is not available.}" : e.StackTrace);
				}
			}
		}

		public static void WriteException(string description, Exception e)
		{
			lock (SyncLock)
			{
				WriteLine(description);
				WriteLine(new string('-', 40));
				WriteException(e);
			}
		}

		public static void WriteLine(string line)
		{
			lock (SyncLock)
			{
				Trace.WriteLine(DateTime.Now + " " + line);
			}
		}

		public static void WriteLine(string format, params object[] args)
		{
			lock (SyncLock)
			{
				WriteLine(string.Format(format, args));
			}
		}

		public static void WriteRegistryKeyNotFound(string root, string entry)
		{
			WriteLine(string.Format("Registry key {0}\\{1} not found or not writable.", root, entry));
		}
	}
}
