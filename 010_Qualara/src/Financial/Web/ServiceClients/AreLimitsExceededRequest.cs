/*
 * Request-only contract, not an ICommand, carrying a required read-only list of limit lines.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AreLimitsExceededRequest : IRequest
    {
        public required IReadOnlyList<LimitLine> CalculationLines { get; set; }
    }
}
