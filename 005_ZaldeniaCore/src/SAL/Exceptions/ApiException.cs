using System;

namespace Zaldenia.Core.SAL.Exceptions
{
    /// <summary>
    /// A call to a remote API that failed in transport or in parsing its answer.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
