/*
 * Model update on InventioItIntegrationSettings that names, by a required id, the draft-to-journal
 * association to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveDraftToInventioItJournalAssociationModelUpdate
    : IModelUpdateContract<InventioItIntegrationSettings>
{
    public required int DraftToInventioItJournalAssociationId { get; set; }
}
