/*
 * Request message holding one required integer FieldId, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialEavFieldUsageRequest : IRequest
    {
        public required int FieldId { get; set; }
    }
}
