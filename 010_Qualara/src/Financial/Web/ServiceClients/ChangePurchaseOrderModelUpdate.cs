/*
 * Partial update of a purchase order's header: ordered date, organizational unit, subject and
 * supplier reference, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseOrderModelUpdate : IModelUpdateContract<PurchaseOrder>
{
    public Optional<DateTimeOffset?> OrderedDate { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<string> Subject { get; set; }
    public Optional<string> SupplierReference { get; set; }
}
