/*
 * Maps a method name to its public API name by removing one trailing "Async", so "GetItemsAsync"
 * becomes "GetItems" and other names stay the same.
 */
namespace Qualara.Core.Services
{
    public class ApiNamingPolicy : IApiNamingPolicy
    {
        public string GetPublicMethodName(string actualMethodName)
        {
            return actualMethodName.EndsWith("Async")
                ? actualMethodName.Substring(0,
                    actualMethodName.Length - "Async".Length)
                : actualMethodName;
        }
    }
}
