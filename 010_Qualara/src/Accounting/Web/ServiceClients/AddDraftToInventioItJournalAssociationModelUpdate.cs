/*
 * Update for InventioItIntegrationSettings that associates a draft id with a journal given as an
 * InventioItJournalReference. Both members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddDraftToInventioItJournalAssociationModelUpdate : IModelUpdateContract<InventioItIntegrationSettings>, IModelUpdate {
    public required int DraftId { get; set; }
    public required InventioItJournalReference JournalReference { get; set; }
}
