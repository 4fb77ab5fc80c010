/*
 * Update for BCMicrosoftCloudIntegrationSettings that associates a draft id with a journal given
 * as a BCMicrosoftCloudJournalReference. Both members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddDraftToBCMicrosoftCloudJournalAssociationModelUpdate : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>, IModelUpdate {
    public required int DraftId { get; set; }
    public required BCMicrosoftCloudJournalReference JournalReference { get; set; }
}
