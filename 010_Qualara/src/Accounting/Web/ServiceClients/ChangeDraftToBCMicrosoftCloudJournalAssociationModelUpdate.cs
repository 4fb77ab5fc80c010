/*
 * Update that repoints one draft-to-journal association, chosen by its required id, at a Business
 * Central journal reference.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDraftToBCMicrosoftCloudJournalAssociationModelUpdate : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>
    {
        public required int DraftToBCMicrosoftCloudJournalAssociationId { get; set; }
        public Optional<BCMicrosoftCloudJournalReference> JournalReference { get; set; }
    }
}
