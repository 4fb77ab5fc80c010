/*
 * Holds a read-only list of ServiceClient values in Services.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public class GetAllowedServiceClientsResult
    {
        public IReadOnlyList<ServiceClient> Services
        {
            get;
            set;
        }
    }
}
