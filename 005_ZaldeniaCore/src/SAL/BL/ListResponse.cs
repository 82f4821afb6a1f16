/*
 * Carries an error code, a message and a list of typed items together.
 */
namespace Zaldenia.Core.SAL.BL
{
    using System.Collections.Generic;

    public class ListResponse<T>
    {
        public string Errorcode { get; set; }
        public string Message { get; set; }
        public List<T> List { get; set; }
    }
}
