/*
 * Optional changes to a label draft's description, display name and organizational unit; the unit
 * id may be carried as null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeLabelDraftModelUpdate
    : IModelUpdateContract<LabelDraft>
{
    public Optional<string> Descirption { get; set; }
    public Optional<string> DisplayName { get; set; }
    public Optional<int?> OrganizationalUnitId { get; set; }
}
