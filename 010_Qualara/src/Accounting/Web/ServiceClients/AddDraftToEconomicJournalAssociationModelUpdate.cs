/*
 * Update for EconomicIntegrationSettings that associates a draft id with an Economic journal
 * number. Both members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddDraftToEconomicJournalAssociationModelUpdate : IModelUpdateContract<EconomicIntegrationSettings>, IModelUpdate {
    public required int DraftId { get; set; }
    public required int EconomicJournalNumber { get; set; }
}
