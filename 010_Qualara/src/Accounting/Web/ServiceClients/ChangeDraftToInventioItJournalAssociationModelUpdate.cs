/*
 * Update that sets the InventioIt journal reference for one draft-to-journal association, chosen
 * by the required DraftToEconomicJournalAssociationId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDraftToInventioItJournalAssociationModelUpdate : IModelUpdateContract<InventioItIntegrationSettings>
    {
        public required int DraftToEconomicJournalAssociationId { get; set; }
        public Optional<InventioItJournalReference> JournalReference { get; set; }
    }
}
