/*
 * Forwards log entries to OnLog subscribers as a key, a value and a type. Every entry is dropped
 * while Modules.IsDebug is true.
 */
using System;
using Zaldenia.Core.Common;

namespace Zaldenia.Core.Controllers
{
	public static class LogController
	{
		public static event LogEventHandler OnLog;

		public static void Log(object sender, object key, object value, LogType type = LogType.Event)
		{
			if (Modules.IsDebug)	return;

			OnLog?.Invoke(sender, new LogEventArgs { Key = key, Value = value, Type = type });

		}
	}

	public class LogEventArgs : EventArgs
	{
		public object Key { get; set; }
		public object Value { get; set; }
		public LogType Type { get; set; }
	}
}
