// Stand-in for Facebook's SDK (Facebook.Unity): initialisation and app events, each printed.
using System;

namespace Facebook.Unity
{
	public static class FB
	{
		public static void Init()
		{
			Console.WriteLine("[Facebook] init");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null)
		{
			Console.WriteLine("[Facebook] event " + logEvent + " = " + valueToSum);
		}
	}
}
