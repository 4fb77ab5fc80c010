/*
 * Request type with no members, so it carries no parameters.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckBulkInvoiceSalesOrdersRequisitionsRequest : IRequest
    {
    }
}
