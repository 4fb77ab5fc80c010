/*
 * Holds two negative option ids as constants, which compile into the calling code, so changing
 * them means rebuilding callers.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public static class LoginOptions
    {
        public const int QualaraLoginOptionId = -1;
        public const int QualaraTokenLoginOptionId = -2;
    }
}
