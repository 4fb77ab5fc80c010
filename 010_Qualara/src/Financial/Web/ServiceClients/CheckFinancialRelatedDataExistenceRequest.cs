/*
 * Request for a required RelatedEntityId, with an Optional array of FinancialDataExistenceKind
 * values that name what to check.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;
public class CheckFinancialRelatedDataExistenceRequest : IRequest
{
    public Optional<FinancialDataExistenceKind[]> RelatedEntitiesToCheck { get; set; }
    public required int RelatedEntityId { get; set; }
}
