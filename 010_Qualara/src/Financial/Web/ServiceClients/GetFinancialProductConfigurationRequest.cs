/*
 * Request message holding one required integer ProductId, which must be set at construction.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetFinancialProductConfigurationRequest : IRequest
    {
        public required int ProductId { get; set; }
    }
}
