/*
 * Shared strings for asking for JSON responses through the accept header.
 */
namespace Qualara.Core.Contract.WebClient.Http;

public static class HttpConstants
{
    public static string AcceptApplicationJson = "application/json";

    public static class Headers
    {
        public static string Accept = "accept";
    }
}
