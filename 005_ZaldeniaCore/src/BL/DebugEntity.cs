using System;
using Zaldenia.Core.Common.Contracts;

namespace Zaldenia.Core.BL
{
    /// <summary>
    /// One log record for Modules.Debug; the Identifier is written as its prefix.
    /// </summary>
    public class DebugEntity : IDebugEntity
    {
        static readonly string Session = Guid.NewGuid().ToString("N").Substring(0, 8);

        public string Identifier { get; set; }
        public string Message { get; set; }
        public string SubMessage { get; set; }
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public bool IsException { get; set; }
        public string StackTrace { get; set; }

        public string SessionIdentifier => Session;
        public string Prefix => Identifier;
    }
}
