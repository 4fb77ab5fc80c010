/*
 * Request message holding one required integer Id, which must be set in the object initializer.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialAttachmentTypeRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
