/*
 * Appends timestamped lines to Log/<yyyy-MM-dd>.log beside the program. Writes are serialised
 * within the process, and any failure (no rights, file held by another process) drops the line
 * instead of throwing.
 */
using System;
using System.IO;
using System.Threading;

namespace Apps.Log
{
    public static class LogHelper
    {
        private static readonly object syncObj = new object();

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Error(Exception ex)
        {
            Write("ERROR", null == ex ? null : ex.ToString());
        }

        private static void Write(string level, string message)
        {
            try
            {
                DateTime now = DateTime.Now;
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] [{2}] {3}{4}", now, level, Thread.CurrentThread.ManagedThreadId, message, Environment.NewLine);
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (syncObj)
                {
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, now.ToString("yyyy-MM-dd") + ".log"), line);
                }
            }
            catch
            {
            }
        }
    }
}
