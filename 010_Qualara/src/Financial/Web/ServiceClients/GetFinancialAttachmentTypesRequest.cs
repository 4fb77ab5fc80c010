/*
 * Parameterless request implementing IRequest; it has no members, so every instance carries
 * identical content.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialAttachmentTypesRequest : IRequest
    {
    }
}
