/*
 * Holds a result type, title and message, defaulting to an error with empty texts until a caller
 * sets success; the generic form adds a typed result.
 */
using System;

namespace Zaldenia.Core.DAL.Data
{
    public class DataResponse
    {
        public DataResponseType Type { get; set; }
        public string MessageTitle { get; set; }
        public string Message { get; set; }

        public DataResponse()
        {
            MessageTitle = "";
            Message = "";
            Type = DataResponseType.Error;
        }

        public bool IsSucces
        {
            get { return Type == DataResponseType.Succes; }
        }       
    }

    public class DataResponse<T> : DataResponse
    {
        public T Result { get; set; }
    }
}
