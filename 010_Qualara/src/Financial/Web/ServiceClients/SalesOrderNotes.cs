/*
 * Two nullable note strings, one internal and one public.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderNotes
    {
        public string? InternalNote { get; set; }

        public string? PublicNote { get; set; }
    }
}
