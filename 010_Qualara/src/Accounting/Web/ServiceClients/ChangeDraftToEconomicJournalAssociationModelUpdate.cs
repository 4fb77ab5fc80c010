/*
 * Update that sets the Economic journal number for one draft-to-journal association, chosen by its
 * required id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDraftToEconomicJournalAssociationModelUpdate : IModelUpdateContract<EconomicIntegrationSettings>
    {
        public required int DraftToEconomicJournalAssociationId { get; set; }
        public Optional<int> EconomicJournalNumber { get; set; }
    }
}
