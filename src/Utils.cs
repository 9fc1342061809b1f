using System;
using CylaTia;
using LogServices;

namespace SyveNor
{
	public static class Utils
	{
		// Today as the engine's web date gives it, in the day count of the serial and activation dates.
		public static DateTime WebDateProp
		{
			get { return new DateTime(2000, 1, 1).AddDays(ewsWrapCS.eWeb_Today()); }
		}

		public static void AddToStackTrace(string source, string message, string details, string result, string extra)
		{
			Log.LogThis(string.Join(" | ", source, message, details, result, extra), eloglevel.info);
		}
	}
}
