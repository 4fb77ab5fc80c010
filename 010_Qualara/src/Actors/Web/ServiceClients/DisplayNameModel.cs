/*
 * Pairs a display name with a culture name.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public class DisplayNameModel
    {
        public string CultureName { get; set; }

        public string DisplayName { get; set; }
    }
}
