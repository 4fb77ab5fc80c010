/*
 * Result whose single flag, IsLayoutDefined, is false until it is set.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSalesOrderEditLayoutDefinedResult
    {
        public bool IsLayoutDefined { get; set; }
    }
}
