/*
 * Request pairing a required SalesOrderEditLayoutKind with a required SalesOrderTypeId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSalesOrderEditLayoutDefinedRequest : IRequest
    {
        public required SalesOrderEditLayoutKind Kind { get; set; }

        public required int SalesOrderTypeId { get; set; }
    }
}
