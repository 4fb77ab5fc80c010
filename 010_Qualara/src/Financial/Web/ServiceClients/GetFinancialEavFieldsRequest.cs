/*
 * Memberless request implementing IRequest; no filters or ids travel with it.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialEavFieldsRequest : IRequest
    {
    }
}
