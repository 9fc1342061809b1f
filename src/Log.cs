/*
 * Appends each message to Security.log in the application's base directory as one line with a
 * timestamp and the level, creating the file if it is missing.
 */
using System;
using System.IO;

namespace LogServices
{
	public enum eloglevel
	{
		info
	}

	public static class Log
	{
		private const string LOGFILE = "Security.log";

		public static void LogThis(string message, eloglevel level)
		{
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LOGFILE),
				DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + message + Environment.NewLine);
		}
	}
}
