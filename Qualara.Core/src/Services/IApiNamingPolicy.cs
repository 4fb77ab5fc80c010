/*
 * Maps an actual method name to its public API name.
 */
namespace Qualara.Core.Services
{
    public interface IApiNamingPolicy
    {
        string GetPublicMethodName(string actualMethodName);
    }
}
