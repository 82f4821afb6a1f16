/*
 * Enumerates three outcomes a data response can have: Succes, Error or Message.
 */
namespace Zaldenia.Core.DAL.Data
{
    public enum DataResponseType
    {
        Succes,
        Error,
        Message
    }
}
