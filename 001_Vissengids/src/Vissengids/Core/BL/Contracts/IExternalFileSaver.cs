/*
 * Contract for saving raw bytes outside the app, as an awaitable operation.
 */
using System.Threading.Tasks;

namespace Vissengids.Core.BL.Contracts
{
    public interface IExternalFileSaver
    {
        Task Save(byte[] bytes);
    }
}
