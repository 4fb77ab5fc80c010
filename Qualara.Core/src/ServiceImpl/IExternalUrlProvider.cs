/*
 * Returns the external gateway URL, either raw or well-formed.
 */
namespace Qualara.Core.ServiceImpl
{
    public interface IExternalUrlProvider
    {
        string GetExternalGatewayUrl();

        string GetWellFormedExternalGatewayUrl();
    }
}
