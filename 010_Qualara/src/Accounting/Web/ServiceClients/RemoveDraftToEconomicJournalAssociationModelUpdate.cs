/*
 * Model update on EconomicIntegrationSettings that names, by a required id, the draft-to-journal
 * association to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftToEconomicJournalAssociationModelUpdate
    : IModelUpdateContract<EconomicIntegrationSettings>
{
    public required int DraftToEconomicJournalAssociationId { get; set; }
}
