/*
 * Memberless request implementing IRequest; it takes no parameters of any kind.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialCustomFieldsRequest : IRequest
    {
    }
}
