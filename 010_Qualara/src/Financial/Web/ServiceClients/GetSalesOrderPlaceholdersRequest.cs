/*
 * Request with no members, so every instance carries no data.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSalesOrderPlaceholdersRequest : IRequest
    {
    }
}
