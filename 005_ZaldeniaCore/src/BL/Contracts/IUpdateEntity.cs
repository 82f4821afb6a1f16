/*
 * Three empty marker interfaces that classes implement only to be tagged by type.
 */
namespace Zaldenia.Core.BL.Contracts
{
    public interface IUpdateEntity
    {
    }

    public interface IUpdateDeviceEntity
    {
    }

    public interface IAuthenticateResponse
    {
    }
}
