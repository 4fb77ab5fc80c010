/*
 * Result wrapper holding one result code; when it is not set, Code keeps the enum's zero value.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AbortSalesOrderResult
    {
        public AbortSalesOrderResultCode Code { get; set; }
    }
}
