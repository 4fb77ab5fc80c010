/*
 * Request for cultures whose only field is an Optional-wrapped IsActive filter of type
 * BoolFilterOptions.
 */
#nullable enable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class GetCulturesRequest : IRequest
    {
        public Optional<BoolFilterOptions> IsActive { get; set; }
    }
}
