/*
 * Model update on BCMicrosoftCloudIntegrationSettings that names, by a required id, the
 * draft-to-journal association to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftToBCMicrosoftCloudJournalAssociationModelUpdate
    : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>
{
    public required int DraftToBCMicrosoftCloudJournalAssociationId { get; set; }
}
