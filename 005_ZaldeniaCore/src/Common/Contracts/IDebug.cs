/*
 * A debug log contract: WriteLine takes one record and Log returns the log as text; IDebugEntity
 * lists the fields of each record.
 */
using System;

namespace Zaldenia.Core.Common.Contracts
{
    public interface IDebug
    {
        void WriteLine(IDebugEntity entity);
        string Log { get; }
    }

    public interface IDebugEntity
    {
        string SessionIdentifier { get; }
        DateTime TimeStamp { get; }
        string Prefix { get; }
        string Message { get; }
        string SubMessage { get; }
        string StackTrace { get; }
    }
}
