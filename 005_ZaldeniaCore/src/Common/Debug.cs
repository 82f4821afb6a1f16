/*
 * Sends debug text through WriteLine(object), which adds a "[Debug] " prefix and passes the result
 * to the settable Output delegate. When Output is null, nothing is printed. Only entity writes are
 * also kept in a static in-memory log, which IDebug.Log returns as one string.
 */
using System;
using System.Text;
using Zaldenia.Core.Common.Contracts;

namespace Zaldenia.Core.Common
{
	public class Debug : IDebug
	{
		public static Action<string> Output { get; set; }

		/// <summary>
		/// Static, so every Debug instance shares and returns the same accumulated log.
		/// </summary>
		static StringBuilder Log { get; } = new StringBuilder();

		public static void WriteLine(object value)
		{
			var objString = "[Debug] " + value;
			Output?.Invoke(objString);
		}
		
		public static void WriteLine(string value)
		{
			WriteLine((object)value);
		}
		
		public static void WriteLine(string format, params object[] args)
		{
			WriteLine(string.Format(format, args));
		}

		public static void WriteLine(IDebugEntity entity)
		{
			// Produces "[session][time][prefix] -> message". A non-blank sub message and stack
			// trace each follow as a tab-indented line, and every line is both logged and printed.
			var line = string.Format("[{0}][{1:HH:mm:ss tt zz}][{2}] -> {3}", entity.SessionIdentifier, entity.TimeStamp, entity.Prefix, entity.Message);
			Log.AppendLine(line);
			WriteLine(line);
			if (!string.IsNullOrWhiteSpace(entity.SubMessage))
			{
				line = "\t\t" + entity.SubMessage;
				Log.AppendLine(line);
				WriteLine(line);
			}
			if (string.IsNullOrWhiteSpace(entity.StackTrace))
				return;
			line = "\t\t" + entity.StackTrace;
			Log.AppendLine(line);
			WriteLine(line);
		}

		void IDebug.WriteLine(IDebugEntity entity)
		{
			WriteLine(entity);
		}

		string IDebug.Log => Log.ToString();
	}
}
