/*
 * Answer to a settlement existence check, reduced to one boolean flag.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CheckSettlementsExistForActorsResult
    {
        public bool Exist { get; set; }
    }
}
