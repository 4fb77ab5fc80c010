/*
 * Maximum count of 200 for actor requests.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class GetActorsRequestConstants
    {
        public const int MaxCount = 200;
    }
}
